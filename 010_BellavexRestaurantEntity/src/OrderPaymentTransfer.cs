/*
 * Holds an order's Total, PaidTotal, PaidOnDay and Remainder with optional links to a FromEndOfDay
 * and a ToEndOfDay record. Nothing here computes Remainder, so writers must set it consistently.
 */
using Bellavex.Restaurant.Entity.EntityInterface;

namespace Bellavex.Restaurant.Entity
{
    public class OrderPaymentTransfer : IEntityWithIntKey
    {
        public int Id { get; set; }
        public int OrderId { get; set; }
        public Order Order { get; set; }
        public decimal Total { get; set; }
        public decimal PaidTotal { get; set; }
        public decimal PaidOnDay { get; set; }
        public decimal Remainder { get; set; }
        public int? FromEndOfDayId { get; set; }
        public EndOfDay? FromEndOfDay { get; set; }
        public int? ToEndOfDayId { get; set; }
        public EndOfDay? ToEndOfDay { get; set; }
    }
}
