/*
 * Carries only a new password, with no field for the current one.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class PasswordDto
    {
        public string NewPassword { get; set; }
    }
}
