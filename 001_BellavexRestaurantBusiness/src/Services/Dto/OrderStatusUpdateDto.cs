/*
 * Carries a new order status id with optional latitude and longitude values.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class OrderStatusUpdateDto
    {
        public int OrderStatusId { get; set; }
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
    }
}
