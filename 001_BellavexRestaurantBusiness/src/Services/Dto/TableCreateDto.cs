/*
 * Creates one table with name, chair count, group id and active flag; TableMultipleCreateDto holds
 * a list of these.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class TableCreateDto
    {
        public string Name { get; set; }

        public int ChairCount { get; set; }

        public int TableGroupId { get; set; }

        public bool Active { get; set; }
    }
}
