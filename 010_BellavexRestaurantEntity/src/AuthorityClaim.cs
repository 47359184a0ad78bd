/*
 * Defines a claim type and value that users and roles receive through the UserAuthorityClaim and
 * RoleAuthorityClaim join lists.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Bellavex.Restaurant.Entity
{
    public class AuthorityClaim : ISoftDeleteEntityWithIntKey
    {
        /// <summary>
        /// The database does not generate this key, so code must assign each claim's Id before
        /// saving it.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public string ClaimType { get; set; }
        public string Claim { get; set; }
        public List<UserAuthorityClaim> Users { get; set; }
        public List<RoleAuthorityClaim> Roles { get; set; }
        public bool Deleted { get; set; }

        /// <summary>
        /// Not mapped, so this flag exists only while the object is in memory.
        /// </summary>
        [NotMapped]
        public bool Status { get; set; }
    }
}
