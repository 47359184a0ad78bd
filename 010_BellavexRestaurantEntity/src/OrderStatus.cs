namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// Lookup row of an order status (ids as in OrderStatusEnums).
    /// </summary>
    public class OrderStatus : IEntityWithIntKey
    {
        public int Id { get; set; }
        public string Status { get; set; }
    }
}
