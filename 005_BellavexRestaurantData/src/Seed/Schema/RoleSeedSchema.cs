/*
 * Data shape for one seeded role: three flags that default to false, a score, a name and a list of
 * claim numbers.
 */
using System.Collections.Generic;

namespace Bellavex.Restaurant.Data.Seed.Schema
{
    public class RoleSeedSchema
    {
        public bool Deleted { get; set; } = false;
        public bool BranchRole { get; set; } = false;
        public bool MultipleOrganization { get; set; } = false;
        public int RoleScore { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null unless the seed input sets it.
        /// </summary>
        public List<int> RoleClaims { get; set; }
    }
}
