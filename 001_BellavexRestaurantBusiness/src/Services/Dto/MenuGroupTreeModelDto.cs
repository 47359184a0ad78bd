/*
 * One node of a menu group tree; Children nests nodes of the same type, ParentId links upward and
 * Hierarchy is an int array.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class MenuGroupTreeModelDto {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool SubMenuGroup { get; set; }
        public int ParentId { get; set; }
        public List<MenuGroupTreeModelDto> Children { get; set; }
        public int[] Hierarchy { get; set; }
    }
}
