/*
 * Logs one courier payment, copying courier and payment method names as text rather than
 * referencing those records.
 */
using System;

namespace Bellavex.Restaurant.Entity
{
    public class CourierPaymentLog
    {
        public int Id { get; set; }
        public decimal PaymentAmount { get; set; }
        /// <summary>
        /// Nullable, so a logged payment need not point at an order; IsOrderTransaction is kept as
        /// a separate flag.
        /// </summary>
        public int? OrderId { get; set; }
        public int CourierId { get; set; }
        public string CourierName { get; set; }
        public string CourierLastName { get; set; }
        public bool IsOrderTransaction { get; set; }
        public int PaymentMethodId { get; set; }
        public string PaymentMethodName { get; set; }
        public DateTime CreateDate { get; set; }
    }
}
