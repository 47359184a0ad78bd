/*
 * Filter criteria for stock receipt summaries. Each criterion is nullable, so an unset one stays
 * null instead of reading as 0 or a default date.
 */
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services.Dto
{

    public class StockReceiptSummaryFilterDto
    {
        /// <summary>
        /// The receipt is matched by Guid, while product, material, end of day and unit use int
        /// ids.
        /// </summary>
        public Guid? StockReceiptId { get; set; }

        public int? ProductId { get; set; }
        public int? MaterialId { get; set; }
        public int? EndOfDayId { get; set; }
        public int? StockMeasureUnitId { get; set; }
        public StockReceiptTypes? StockReceiptType { get; set; }

        /// <summary>
        /// The transaction-date and created-on ranges each have their own start and end fields,
        /// separate from StartDate and EndDate below.
        /// </summary>
        public DateTime? TranDateStart { get; set; }

        public DateTime? TranDateEnd { get; set; }
        public DateTime? CreatedOnStart { get; set; }

        public DateTime? CreatedOnEnd { get; set; }

        /// <summary>
        /// Searched in the receipt description.
        /// </summary>
        public string Search { get; set; }
        /// <summary>
        /// Inclusive bounds on the receipt's transaction date.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }

    }




}
