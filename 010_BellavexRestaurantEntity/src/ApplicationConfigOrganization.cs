/*
 * Join row linking one configuration entry to one organization, holding the two ids and both
 * references, with no Id of its own.
 */
namespace Bellavex.Restaurant.Entity
{
    public class ApplicationConfigOrganization
    {
        public int OrganizationId { get; set; }
        public int ApplicationConfigId { get; set; }
        public Organization Organization { get; set; }
        public ApplicationConfig ApplicationConfig { get; set; }
    }
}
