/*
 * Join record linking an Organization to a Language; it has no Id of its own, only the two foreign
 * ids.
 */
namespace Bellavex.Restaurant.Entity
{
    public class OrganizationLanguage
    {
        public int OrganizationId { get; set; }
        public int LanguageId { get; set; }
        public Organization Organization { get; set; }
        public Language Language { get; set; }
     }
}
