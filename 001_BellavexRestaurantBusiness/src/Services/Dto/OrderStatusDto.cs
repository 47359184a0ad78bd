/*
 * Holds an order status name with its id and list of translations.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class OrderStatusDto
    {
        public int Id { get; set; }
        public string Status { get; set; }

        public List<OrderStatusTranslateDto> Translates { get; set; }
    }
}
