/*
 * Body for updating a product. Beyond the create fields it adds LanguageId and a nullable
 * Synchronous flag, and it has no default serving.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    

    public class ProductUpdateDto 
    {
        public string Name { get; set; }
        public int LanguageId { get; set; }
        public string Info { get; set; }
        public bool Active { get; set; }
        public bool? Synchronous { get; set; }



        public int? TaxDefinitionId { get; set; }
        public bool Favorite { get; set; }
        public int ReportGroupId { get; set; }
        public string ErpIntegrationKey { get; set; }

        /// <summary>
        /// These link arrays stay null unless assigned, and an empty array is a distinct value from
        /// null.
        /// </summary>
        public int[] FeatureGroupIds { get; set; }
        public int[] MenuGroupIds { get; set; }
        public int[] PrinterIds { get; set; }
        public bool? TrackStock { get; set; }
        public double? CriticalReportingStockQuantity { get; set; }
        public int StockMeasureUnitId { get; set; }

    }
}
