/*
 * Carries one role id and an array of organization ids to manage.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class UserRoleDto
    {
        public int RoleId { get; set; }
        public int[] ManageOrganizationIds { get; set; }
    }
}
