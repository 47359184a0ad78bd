/*
 * A table's id, name and display order, with an optional LastOrderEditDate.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class TableKeyValueDto {
        public int Id { get; set; }
        public string Name { get; set; }
        public int DisplayOrder { get; set; }
        public DateTime? LastOrderEditDate { get; set; }
    }
}
