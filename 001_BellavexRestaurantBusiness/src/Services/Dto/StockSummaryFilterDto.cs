using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services.Dto
{

    /// <summary>
    /// Stock movement filter. Null fields are not applied.
    /// </summary>
    public class StockSummaryFilterDto
    {        
        public int? ProductId { get; set; }
        public int? MaterialId { get; set; }
        public int? EndOfDayId { get; set; }
        public int? StockMeasureUnitId { get; set; }
        public StockTransactionTypes? StockTransactionType { get; set; }

        public DateTime? TranDateStart { get; set; }

        public DateTime? TranDateEnd { get; set; }
        public DateTime? CreatedOnStart { get; set; }

        public DateTime? CreatedOnEnd { get; set; }

    }

    


}
