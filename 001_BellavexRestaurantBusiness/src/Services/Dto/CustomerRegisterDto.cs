/*
 * Self sign-up data for a customer; UserService.Register validates it and keeps Password only as
 * the hash Identity stores.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class CustomerRegisterDto {
        public string Name { get; set; }
        public string LastName { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string Password { get; set; }
    }
}
