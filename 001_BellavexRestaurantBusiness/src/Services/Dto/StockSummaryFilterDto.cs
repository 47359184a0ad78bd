using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services.Dto
{

    /// <summary>
    /// Stock movement filter. Null fields are not applied.
    /// </summary>
    public class StockSummaryFilterDto
    {        
        public List<int> ProductId { get; set; }
        public int? MaterialId { get; set; }
        public int? EndOfDayId { get; set; }
        public int? StockMeasureUnitId { get; set; }
        public StockTransactionTypes? StockTransactionType { get; set; }

        public DateTime? TranDateStart { get; set; }

        public DateTime? TranDateEnd { get; set; }
        public DateTime? CreatedOnStart { get; set; }

        public DateTime? CreatedOnEnd { get; set; }

        /// <summary>
        /// Searched in the receipt description, the item's name, material name and codes.
        /// </summary>
        public string Search { get; set; }
        /// <summary>
        /// Inclusive bounds on the transactions' creation date.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public List<int> ReceiptType { get; set; }
        /// <summary>
        /// Material ids.
        /// </summary>
        public List<int> StockId { get; set; }
        /// <summary>
        /// Product codes (ErpIntegrationKey).
        /// </summary>
        public List<string> Barcode { get; set; }
        /// <summary>
        /// Material names.
        /// </summary>
        public List<string> Ingredient { get; set; }
        /// <summary>
        /// Material or product codes (ErpIntegrationKey).
        /// </summary>
        public List<string> Code { get; set; }

    }

    


}
