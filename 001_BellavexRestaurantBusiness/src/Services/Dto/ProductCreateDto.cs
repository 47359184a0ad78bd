/*
 * Body for creating a product: scalar settings, one default serving, and feature group, menu group
 * and printer links given as id arrays that stay null unless assigned.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    

    public class ProductCreateDto 
    {   
        public string Name { get; set; }     
        public string Info { get; set; }
        public bool Active { get; set; }
        /// <summary>
        /// Only the tax definition is optional here. ReportGroupId and StockMeasureUnitId are plain
        /// ints that read 0 when unset.
        /// </summary>
        public int? TaxDefinitionId { get; set; }
        public int ReportGroupId { get; set; }
        public bool Favorite { get; set; }
        public string ErpIntegrationKey { get; set; }

        public ServingDefaultCreateDto DefaultServing { get; set; }

        public int[] FeatureGroupIds { get; set; }
        public int[] MenuGroupIds { get; set; }
        public int[] PrinterIds { get; set; }
        public bool? TrackStock { get; set; }
        public double? CriticalReportingStockQuantity { get; set; }
        public int StockMeasureUnitId { get; set; }
        

    }
}
