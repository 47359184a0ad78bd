namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// Join row giving a user the right to manage an organization; the pair of ids is its key.
    /// </summary>
    public class ManageOrganization
    {
        public int OrganizationId { get; set; }
        public int UserId { get; set; }
        public Organization Organization { get; set; }
        public User User { get; set; }
    }
}
