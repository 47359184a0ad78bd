/*
 * Per-user cashier permissions: switches for discounts, payment cancel, order and order-product
 * deletion, free products, end-of-day actions, order transfer and printing, plus a maximum
 * discount.
 */
namespace Bellavex.Restaurant.Entity
{
    public class CashierDetail : IEntityWithIntKey
    {
        public int Id { get; set; }
        public bool PaymentDiscount { get; set; }
        /// <summary>
        /// Stored independently of PaymentDiscount; nothing here clears the limit when discounts
        /// are switched off.
        /// </summary>
        public decimal PaymentMaxDiscount { get; set; }
        public bool PaymentCancel { get; set; }
        public bool OrderDelete { get; set; }
        public bool OrderProductDelete { get; set; }
        public bool OrderProductFree { get; set; }
        public bool EndOfDayAction { get; set; }
        public bool OrderTransfer { get; set; }
        public bool OrderPrint { get; set; }
        public int UserId { get; set; }
        public User User { get; set; }
    }
}
