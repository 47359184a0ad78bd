/*
 * Join row linking one configuration entry to one company; it holds just the two ids and
 * references to both sides, with no Id of its own.
 */
namespace Bellavex.Restaurant.Entity
{
    public class ApplicationConfigCompany
    {
        public int CompanyId { get; set; }
        public int ApplicationConfigId { get; set; }
        public ApplicationConfig ApplicationConfig { get; set; }
        public Company Company { get; set; }
    }
}
