/*
 * Join record linking a Product to a FeatureGroup through their two ids, with no key or data of
 * its own.
 */
namespace Bellavex.Restaurant.Entity
{
    public class ProductFeatureGroup
    {
        public int FeatureGroupId { get; set; }
        public int ProductId { get; set; }
        public FeatureGroup FeatureGroup { get; set; }
        public Product Product { get; set; }
    }

}
