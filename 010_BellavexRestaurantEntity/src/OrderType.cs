namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// Lookup row of an order type (ids as in OrderTypeEnums).
    /// </summary>
    public class OrderType : IEntityWithIntKey
    {
        public int Id { get; set; }
        public string Type { get; set; }
    }
}
