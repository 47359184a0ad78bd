/*
 * Feature key fields plus the extra price and its currency unit.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class FeatureForProductDto : FeatureKeyValueDto {
        public decimal AdditionalPrice { get; set; }
        public CurrencyUnitDto CurrencyUnit { get; set; }
    }
}
