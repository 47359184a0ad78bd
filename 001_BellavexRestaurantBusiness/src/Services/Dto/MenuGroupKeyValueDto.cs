/*
 * Minimal menu group reference for lists: id, name and display order.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class MenuGroupKeyValueDto {
        public int Id { get; set; }
        public string Name { get; set; }
        public int DisplayOrder { get; set; }
    }
}
