/*
 * Takeaway area view with id, name and decimal minimum price.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class TakeawayAreaDto
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public decimal MinimumPrice { get; set; }
    }
}
