/*
 * Table update that carries its own Id, so several can be sent together in TableMultipleUpdateDto.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class TableUpdateForMultipleDto
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int ChairCount { get; set; }

        public int TableGroupId { get; set; }

        public bool Active { get; set; }
    }
}
