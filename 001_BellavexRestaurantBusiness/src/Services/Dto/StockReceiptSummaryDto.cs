using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services.Dto
{
    /// <summary>
    /// A stock receipt with its item count and value (the items' total price).
    /// </summary>
    public class StockReceiptSummaryDto
    {
        public Guid Id { get; set; }

        /// <summary>
        /// The receipt's description.
        /// </summary>
        public string ReceiptNo { get; set; }

        public StockReceiptTypes ReceiptType { get; set; }

        public DateTime ReceiptDate { get; set; }

        public bool IsProcessed { get; set; }

        public int ItemCount { get; set; }

        public decimal StockPrice { get; set; }
    }
}
