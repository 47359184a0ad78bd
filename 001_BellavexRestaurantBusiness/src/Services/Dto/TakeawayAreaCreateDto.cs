/*
 * Creates a takeaway area from a name and a decimal minimum price.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class TakeawayAreaCreateDto
    {
        public string Name { get; set; }

        public decimal MinimumPrice { get; set; }
    }
}
