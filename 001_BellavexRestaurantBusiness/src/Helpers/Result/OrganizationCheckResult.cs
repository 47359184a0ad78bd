/*
 * Holds three organisation flags and an optional list of deleted organisation ids, which stays
 * null unless assigned.
 */
namespace Bellavex.Restaurant.Business.Helpers.Result
{
    public class OrganizationCheckResult
    {
        public bool CentralOrganization { get; set; }
        public bool OrganizationsNotFound { get; set; }
        public bool DeletedOrganizations { get; set; }
        public List<int>? DeletedOrganizationIds { get; set; }
    }
}
