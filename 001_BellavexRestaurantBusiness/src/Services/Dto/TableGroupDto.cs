/*
 * A group of tables with name, display order, active flag and creation date, listing its tables as
 * key values.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class TableGroupDto {
        public int Id { get; set; }
        public string Name { get; set; }
        public int DisplayOrder { get; set; }
        public bool Active { get; set; }
        public DateTime CreateDate { get; set; }
        public List<TableKeyValueDto> Tables { get; set; }
    }
}
