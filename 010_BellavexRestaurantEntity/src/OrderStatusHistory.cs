/*
 * One entry in an order's status history, linked to its Order by OrderId. It stores a status id in
 * AltOrderStatusId, a status text, an optional note and the entry's creation time.
 */
using System;
using Bellavex.Restaurant.Entity.EntityInterface;

namespace Bellavex.Restaurant.Entity
{
    public class OrderStatusHistory : IEntityWithIntKey
    {
        public int Id { get; set; }

        public int OrderId { get; set; }

        public int AltOrderStatusId { get; set; }

        public string Status { get; set; }

        public DateTime CreateDate { get; set; }

        public Order Order { get; set; }
        
        public string? StatusNote { get; set; }
    }
}
