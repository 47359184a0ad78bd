/*
 * Waiter settings with an Id and six on-off flags, the same flags WaiterDetailUpdateDto carries
 * and CashierDetailUpdateDto also includes.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class WaiterDetailDto
    {
        public int Id { get; set; }
        public bool OrderDelete { get; set; }
        public bool OrderProductDelete { get; set; }
        public bool OrderProductFree { get; set; }
        public bool EndOfDayAction { get; set; }
        public bool OrderTransfer { get; set; }
        public bool OrderPrint { get; set; }
    }
}
