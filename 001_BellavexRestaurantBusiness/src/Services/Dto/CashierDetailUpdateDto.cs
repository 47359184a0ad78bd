/*
 * Carries a cashier update: eight on-off flags for payment, order and end-of-day actions, and a
 * decimal ceiling on payment discounts next to the PaymentDiscount flag.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class CashierDetailUpdateDto
    {
        public bool PaymentDiscount { get; set; }
        public decimal PaymentMaxDiscount { get; set; }
        public bool PaymentCancel { get; set; }
        public bool OrderDelete { get; set; }
        public bool OrderProductDelete { get; set; }
        public bool OrderProductFree { get; set; }
        public bool EndOfDayAction { get; set; }
        public bool OrderTransfer { get; set; }
        public bool OrderPrint { get; set; }
    }
}
