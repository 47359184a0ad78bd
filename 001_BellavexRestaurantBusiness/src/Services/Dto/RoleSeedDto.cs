/*
 * Describes a role for seeding: deleted, branch and multiple-organization flags, a RoleScore, a
 * name and RoleClaims as an int array.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class RoleSeedDto
    {
        public bool Deleted { get; set; }

        public bool BranchRole { get; set; }

        public bool MultipleOrganization { get; set; }

        public int RoleScore { get; set; } 

        public string Name { get; set; }

        public int[] RoleClaims { get; set; }
    }
}
