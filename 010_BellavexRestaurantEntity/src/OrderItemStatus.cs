namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// Lookup row of an order line status (ids as in OrderItemStatusEnum).
    /// </summary>
    public class OrderItemStatus : IEntityWithIntKey
    {
        public int Id { get; set; }
        public string Status { get; set; }
    }
}
