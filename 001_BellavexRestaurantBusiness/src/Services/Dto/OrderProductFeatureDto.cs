/*
 * Describes one feature chosen on an order product line, with its name, additional price and
 * currency unit.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class OrderProductFeatureDto
    {
        public int Id { get; set; }
        public int FeatureId { get; set; }
        public string FeatureName { get; set; }
        public decimal AdditionalPrice { get; set; }
        public string CurrencyUnit { get; set; }
    }
}
