/*
 * Stores a feature chosen for one order line, keeping the feature's name, additional price and
 * currency as copies next to FeatureId. Products references the one OrderProduct given by
 * OrderProductId.
 */
namespace Bellavex.Restaurant.Entity
{
    public class OrderProductFeature
    {

        public int Id { get; set; }
        public int OrderProductId { get; set; }
        public int FeatureId { get; set; }

        public string FeatureName { get; set; }
        public decimal AdditionalPrice { get; set; }
        public string CurrencyUnit { get; set; }

        public OrderProduct Products { get; set; }

        public Feature Feature { get; set; }
    }
}
