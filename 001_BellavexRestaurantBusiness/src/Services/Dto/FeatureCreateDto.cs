/*
 * Feature input with a name, an optional price, the group ids to link and an active flag.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class FeatureCreateDto {
        public string Name { get; set; }
        public decimal? AdditionalPrice { get; set; }
        public int[] FeatureGroupIds { get; set; }
        public bool Active { get; set; }
    }
}
