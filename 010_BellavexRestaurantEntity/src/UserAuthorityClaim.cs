/*
 * Links a user to an authority claim, with a status flag and a deleted flag. No Id of its own is
 * declared.
 */
namespace Bellavex.Restaurant.Entity
{
    public class UserAuthorityClaim
    {
        public int UserId { get; set; }
        public User User { get; set; }
        public int AuthorityClaimId { get; set; }
        public AuthorityClaim AuthorityClaim { get; set; }
        public bool Status { get; set; }
        public bool Deleted { get; set; }
    }
}
