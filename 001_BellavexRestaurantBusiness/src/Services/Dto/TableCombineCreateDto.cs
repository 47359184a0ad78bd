/*
 * Lists the table ids to combine, along with a chair count and a table group id.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class TableCombineCreateDto
    {
        public int[] TableIds { get; set; }

        public int ChairCount { get; set; }

        public int TableGroupId { get; set; }
    }
}
