/*
 * Id, display name and code for a currency unit.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class CurrencyUnitDto {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
    }
}
