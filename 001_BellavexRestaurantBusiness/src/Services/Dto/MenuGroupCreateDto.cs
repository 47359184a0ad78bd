/*
 * Menu group input with a nullable parent id, so it can have no parent; it also names a menu id
 * and the product ids to link.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class MenuGroupCreateDto {
        public string Name { get; set; }
        public bool Active { get; set; }
        public int? ParentId { get; set; }
        public int MenuId { get; set; }
        public int[] ProductIds { get; set; }
    }
}
