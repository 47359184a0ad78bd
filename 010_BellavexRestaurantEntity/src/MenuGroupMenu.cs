/*
 * Join row linking a menu to a menu group, also holding the organization id and references to all
 * three records.
 */
namespace Bellavex.Restaurant.Entity
{
    public class MenuGroupMenu
    {
        public int MenuId { get; set; }
        public int OrganizationId { get; set; }
        public int MenuGroupId { get; set; }

        public Organization Organization { get; set; }
        public MenuGroup MenuGroup { get; set; }
        public Menu Menu { get; set; }
    }
}
