/*
 * Read model for one stock receipt line, filled by StockReceiptQuery.Select. It repeats its parent
 * receipt's date and description, and the names of its product, material and measure unit, so one
 * row needs no further lookups.
 */
using System;

namespace Bellavex.Restaurant.Business.Services.Stock
{
    public class StockReceiptItemDto
    {
        public Guid Id { get; set; }

        public Guid StockReceiptId { get; set; }

        public string StockReceiptDescription { get; set; }

        public DateTime StockReceiptTranDate { get; set; }

        public int? ProductId { get; set; }

        /// <summary>
        /// Null when the line has no product; MaterialName follows the same rule.
        /// </summary>
        public string ProductName { get; set; }

        public int? MaterialId { get; set; }

        public string MaterialName { get; set; }

        public int StockMeasureUnitId { get; set; }

        public string StockMeasureUnitName { get; set; }

        public decimal UnitPrice { get; set; }

        public decimal Quantity { get; set; }

        public decimal CurrentQuantity { get; set; }

        public decimal QuantityTran { get; set; }

        public decimal TotalPrice { get; set; }

        public decimal CurrencyTotalPrice { get; set; }

        public decimal OrganizationCurrencyExchangeRate { get; set; }
    }
}
