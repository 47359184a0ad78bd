/*
 * Represents a menu group as a tree node with its parent id, nested child nodes of the same type,
 * and a Hierarchy array of int ids.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class MenuGroupTreeModelKeyValueDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool SubMenuGroup { get; set; }

        public int ParentId { get; set; }

        public List<MenuGroupTreeModelKeyValueDto> Children { get; set; }
        public int[] Hierarchy { get;  set; }
    }
}
