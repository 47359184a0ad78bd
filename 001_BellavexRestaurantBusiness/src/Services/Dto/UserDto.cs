/*
 * A user's name, user name, contact fields and role; GetAllSummary returns it and UserDetailDto
 * extends it.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class UserDto {
        public int Id { get; set; }
        public string Name { get; set; }
        public string LastName { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public RoleDto Roles { get; set; }
    }
}
