/*
 * Feature update input: the same fields as the create input plus a LanguageId.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class FeatureUpdateDto {
        public string Name { get; set; }
        public decimal? AdditionalPrice { get; set; }
        public int LanguageId { get; set; }
        public int[] FeatureGroupIds { get; set; }
        public bool Active { get; set; }
    }
}
