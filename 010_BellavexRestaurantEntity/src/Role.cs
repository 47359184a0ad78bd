/*
 * Extends the Identity role with an int key, adding authority claims, a score, a soft-delete flag,
 * organization and branch flags, and its user links.
 */
using Microsoft.AspNetCore.Identity;
using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity
{
    public class Role : IdentityRole<int>, ISoftDeleteEntityWithIntKey
    {
        public Role() : base() { }
        /// <summary>
        /// Passes the role name to the Identity base constructor.
        /// </summary>
        public Role(string role) : base(role)
        {
        }
        public List<RoleAuthorityClaim> AuthorityClaims { get; set; }
        public int RoleScore { get; set; }
        public bool Deleted { get; set; }
        public bool MultipleOrganization { get; set; }
        public bool BranchRole { get; set; }
        public virtual List<UserRole> Users { get; set; }
    }
}
