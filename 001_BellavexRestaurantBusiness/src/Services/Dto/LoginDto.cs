/*
 * Credentials plus client details for a login: the user name or mail, password, client id and IP.
 * The app client id is nullable.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class LoginDto {
        public string UserNameOrMail { get; set; }
        public string Password { get; set; }
        public string ClientId { get; set; }
        public string Ip { get; set; }
        public string AppClientName { get; set; }
        public int? AppClientId { get; set; }
        public string AppClientUuid { get; set; }
    }
}
