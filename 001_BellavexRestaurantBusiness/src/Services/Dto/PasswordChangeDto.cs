/*
 * Carries a login identifier together with the current and the new password.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class PasswordChangeDto
    {
        public string EmailorUserName { get; set; }
        public string Password { get; set; }
        public string NewPassword { get; set; }
    }
}
