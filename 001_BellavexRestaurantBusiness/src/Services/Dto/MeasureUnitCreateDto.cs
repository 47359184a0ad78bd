/*
 * Measure unit input: its name and ERP key.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class MeasureUnitCreateDto {
        public string Name { get; set; }
        public string ErpIntegrationKey { get; set; }
    }
}
