/*
 * Holds one line of a stock receipt for a product or a material. It records the measure unit, unit
 * price, three quantity fields, totals in two currencies and the exchange rate used.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Bellavex.Restaurant.Entity
{
    public class StockReceiptItem : IEntity
    {
        /// <summary>
        /// The key is not database-generated, so the caller assigns the Guid before saving.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id { get; set; }
        public Guid StockReceiptId { get; set; }
        public StockReceipt StockReceipt { get; set; }
        /// <summary>
        /// ProductId and MaterialId are both optional. Nothing here requires exactly one of them to
        /// be set.
        /// </summary>
        public int? ProductId { get; set; }
        public Product Product { get; set; }
        public int? MaterialId { get; set; }
        public Material Material { get; set; }
        public int StockMeasureUnitId { get; set; }
        public MeasureUnit StockMeasureUnit { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal Quantity { get; set; }
        public decimal CurrentQuantity { get; set; }
        public decimal QuantityTran { get; set; }
        /// <summary>
        /// TotalPrice, CurrencyTotalPrice and the exchange rate are stored as given. Nothing here
        /// computes one from another.
        /// </summary>
        public decimal TotalPrice { get; set; }
        public decimal CurrencyTotalPrice { get; set; }
        public decimal OrganizationCurrencyExchangeRate { get; set; }

    }
}
