/*
 * Short table group reference with id, name and display order.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class TableGroupKeyValueDto
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int DisplayOrder { get; set; }

    }
}
