/*
 * The login screen's user entry, so it holds no e-mail or phone number.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class UserPublicDto {
        public int Id { get; set; }
        public string Name { get; set; }
        public string LastName { get; set; }
        public string UserName { get; set; }
        public RoleDto Roles { get; set; }
    }
}
