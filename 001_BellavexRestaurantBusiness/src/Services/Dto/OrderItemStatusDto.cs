/*
 * Holds an order item status name with its id and list of translations.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class OrderItemStatusDto
    {
        public int Id { get; set; }
        public string Status { get; set; }

        public List<OrderItemStatusTranslateDto> Translates { get; set; }
    }
}
