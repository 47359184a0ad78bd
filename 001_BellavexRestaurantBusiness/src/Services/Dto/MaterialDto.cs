/*
 * A stock material with its measure unit id, ERP integration key and dates; StockSummarySql
 * reports that key as the item's Code.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class MaterialDto {
        public int Id { get; set; }
        public string Name { get; set; }
        public int StockMeasureUnitId { get; set; }
        public string ErpIntegrationKey { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
    }
}
