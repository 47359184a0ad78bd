/*
 * Update body for one table; it holds no id, unlike TableUpdateForMultipleDto.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class TableUpdateDto
    {
        public string Name { get; set; }

        public int ChairCount { get; set; }

        public int TableGroupId { get; set; }

        public bool Active { get; set; }

    }
}
