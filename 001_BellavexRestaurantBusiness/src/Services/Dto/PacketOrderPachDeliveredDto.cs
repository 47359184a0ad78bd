/*
 * Describes one delivered order with its location, delivery time and payments. SaveGpsData
 * defaults to true unless it is set to false.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class PacketOrderPachDeliveredDto
    {
        public int OrderId { get; set; }
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public DateTime DeliveryDate { get; set; }
        public List<PaymentCreateDto> Payments { get; set; }
        public bool SaveGpsData { get;  set; } = true;
    }
}
