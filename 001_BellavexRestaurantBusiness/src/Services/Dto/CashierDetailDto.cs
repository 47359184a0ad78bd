/*
 * Holds one cashier's permission flags for payments, order handling, transfer, printing and end of
 * day, plus a decimal PaymentMaxDiscount that sits beside the PaymentDiscount flag.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class CashierDetailDto
    {
        public int Id { get; set; }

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
