/*
 * Join row linking one feature group to one feature through their two ids, with no Id of its own.
 */
namespace Bellavex.Restaurant.Entity
{
    public class FeatureGroupFeature
    {
        public int FeatureGroupId { get; set; }
        public int FeatureId { get; set; }
        public FeatureGroup FeatureGroup { get; set; }
        public Feature Feature { get; set; }
    }
}
