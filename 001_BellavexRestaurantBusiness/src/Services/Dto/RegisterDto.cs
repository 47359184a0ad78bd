/*
 * Minimal sign-up data: user name, e-mail and password.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class RegisterDto {
        public string Username { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
