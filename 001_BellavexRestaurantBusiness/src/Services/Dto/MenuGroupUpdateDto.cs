/*
 * Carries edits to a menu group: a name with its language id, active and sub-group flags, a parent
 * id and an array of product ids.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class MenuGroupUpdateDto
    {
        public string Name { get; set; }
        public int LanguageId { get; set; }
        public bool Active { get; set; }
        public bool SubMenuGroup { get; set; }
        public int ParentId { get; set; }
        public int[] ProductIds { get; set; }
    }
}
