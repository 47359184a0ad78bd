/*
 * Pairs one courier id with a list of per-order delivery records.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class ListPacketOrderPachDeliveredDto
    {
        public int CourierId { get; set; }
        public List<PacketOrderPachDeliveredDto> Orders { get; set; }
    }
}
