namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// Lookup row of the channel an order came from; DisplayOrder sets the list order.
    /// </summary>
    public class OrderSource : IEntityWithIntKey
    {
        public int Id { get; set; }
        public string Source { get; set; }
        public int DisplayOrder { get; set; }
    }
}
