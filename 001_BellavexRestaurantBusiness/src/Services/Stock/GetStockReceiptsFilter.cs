/*
 * Holds optional search criteria for stock receipts, which StockReceiptQuery.ApplyFilter turns
 * into query conditions. A property left null adds no condition, and the conditions that are set
 * must all match.
 */
using Bellavex.Restaurant.Entity.Enums;
using System;

namespace Bellavex.Restaurant.Business.Services.Stock
{
    public class GetStockReceiptsFilter
    {
        public Guid? Id { get; set; } = null;

        /// <summary>
        /// An empty string counts as unset, like null; otherwise it is matched as a substring.
        /// </summary>
        public string? Description { get; set; } = null;

        public StockReceiptTypes? StockReceiptType { get; set; } = null;

        public int? EndOfDayId { get; set; } = null;

        public DateTime? TranDateStart { get; set; } = null;

        public DateTime? TranDateEnd { get; set; } = null;

        public DateTime? CreatedOnStart { get; set; } = null;

        public DateTime? CreatedOnEnd { get; set; } = null;

        public int? CreatedByUserId { get; set; } = null;

        /// <summary>
        /// Compared with the receipt's UpdatedByUserId.
        /// </summary>
        public int? ProcessedByUserId { get; set; } = null;

        /// <summary>
        /// Compared with the receipt's UpdatedOn, so a receipt with no UpdatedOn fails this bound.
        /// </summary>
        public DateTime? ProcessedOnStart { get; set; } = null;

        public DateTime? ProcessedOnEnd { get; set; } = null;

        public bool? IsProcessed { get; set; } = null;
    }
}
