/*
 * Carries the single order item status id to set on an order product.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class OrderProductStatusUpdateDto
    {
        public int OrderItemStatusId { get; set; }
    }
}
