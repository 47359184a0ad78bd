/*
 * Material update input: its name, ERP key and stock measure unit id.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class MaterialUpdateDto {
        public string Name { get; set; }
        public string ErpIntegrationKey { get; set; }
        public int StockMeasureUnitId { get; set; }
    }
}
