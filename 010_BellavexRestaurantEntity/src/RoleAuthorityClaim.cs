namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// Join row granting or denying a claim to a role through Status; the pair of ids is its key.
    /// </summary>
    public class RoleAuthorityClaim
    {
        public int RoleId { get; set; }
        public Role Role { get; set; }
        public int AuthorityClaimId { get; set; }
        public AuthorityClaim AuthorityClaim { get; set; }
        public bool Status { get; set; }
    }
}
