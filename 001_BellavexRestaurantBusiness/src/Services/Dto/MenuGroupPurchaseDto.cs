/*
 * Describes a menu group as a tree node: Children nests further groups of this same type, and
 * Products lists the items under this node.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class MenuGroupPurchaseDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Active { get; set; }
        public bool SubMenuGroup { get; set; }

        public LanguageDto Language { get; set; }
        public List<MenuGroupPurchaseDto> Children { get; set; }
        public List<ProductPurchaseDto> Products { get; set; }
    }
}
