/*
 * Carries the six waiter flags of WaiterDetailDto without its Id, so the record being updated is
 * identified by something other than this body.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class WaiterDetailUpdateDto
    {
        public bool OrderDelete { get; set; }
        public bool OrderProductDelete { get; set; }
        public bool OrderProductFree { get; set; }
        public bool EndOfDayAction { get; set; }
        public bool OrderTransfer { get; set; }
        public bool OrderPrint { get; set; }
    }
}
