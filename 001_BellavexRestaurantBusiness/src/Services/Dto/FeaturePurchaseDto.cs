/*
 * Feature view with price and currency unit for purchase use; Active is held here as a string.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class FeaturePurchaseDto {
        public int Id { get; set; }
        public string Name { get; set; }
        public decimal AdditionalPrice { get; set; }
        public CurrencyUnitDto CurrencyUnit { get; set; }
        public string Active { get; set; }
    }
}
