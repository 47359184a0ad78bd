/*
 * Links a product to a monitor using a pair of ids and their navigation properties.
 */
namespace Bellavex.Restaurant.Entity
{
    public class ProductMonitor
    {
        public int ProductId { get; set; }
        public int MonitorId { get; set; }
        public Product Product { get; set; }
        public Monitor Monitor { get; set; }
    }
}
