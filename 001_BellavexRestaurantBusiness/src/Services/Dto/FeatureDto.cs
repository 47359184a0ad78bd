/*
 * A product feature with the price fields of FeatureForProductDto plus its active flag, language
 * and dates.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class FeatureDto : FeatureForProductDto {
        public bool Active { get; set; }
        public LanguageDto Language { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
    }
}
