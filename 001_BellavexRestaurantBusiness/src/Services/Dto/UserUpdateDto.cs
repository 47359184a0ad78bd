/*
 * Profile fields that Update maps onto the user; a user name already taken is refused.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class UserUpdateDto {
        public string Name { get; set; }
        public string LastName { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
    }
}
