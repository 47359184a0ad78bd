/*
 * Replaces a takeaway area's name and minimum price; it holds no id.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class TakeawayAreaUpdateDto
    {
        public string Name { get; set; }

        public decimal MinimumPrice { get; set; }
    }
}
