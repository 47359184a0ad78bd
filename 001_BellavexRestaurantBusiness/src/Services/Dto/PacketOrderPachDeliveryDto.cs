/*
 * Carries a courier id, a take-over flag and the order ids involved.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class PacketOrderPachDeliveryDto
    {
        public int CourierId { get; set; }
        public bool TakeOver { get; set; }
        public int[] OrderIds { get; set; }
    }
}
