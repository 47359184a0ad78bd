/*
 * Links a product to a menu group within an organization, using three ids with matching navigation
 * properties. No Id of its own is declared.
 */
namespace Bellavex.Restaurant.Entity
{
    public class ProductMenuGroup
    {
        public int ProductId { get; set; }
        public int OrganizationId { get; set; }
        public int MenuGroupId { get; set; }
        public Organization Organization { get; set; }
        public MenuGroup MenuGroup { get; set; }
        public Product Product { get; set; }
    }
}
