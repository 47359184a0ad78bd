/*
 * User name and PIN plus client details for a login. The app client id is nullable.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class PinLoginDto {
        public string UserName { get; set; }
        public string Pin { get; set; }
        public string ClientId { get; set; }
        public string AppClientName { get; set; }
        public int? AppClientId { get; set; }
        public string AppClientUuid { get; set; }
        public string Ip { get; set; }
    }
}
