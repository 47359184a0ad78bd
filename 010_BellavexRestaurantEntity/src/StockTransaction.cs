/*
 * Records one stock movement for a product or a material. It holds an optional link to a receipt
 * or an order product, a transaction type, quantities, optional prices and an exchange rate. It
 * also records the end-of-day period, the date, the creator and the organization.
 */
using Bellavex.Restaurant.Entity.Enums;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Bellavex.Restaurant.Entity
{
    public class StockTransaction
    {
        /// <summary>
        /// The key is not database-generated, so the Guid must be set before the record is saved.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id { get; set; }
        /// <summary>
        /// This field is nullable, so a movement can exist without any receipt.
        /// </summary>
        public Guid? StockReceiptId { get; set; }
        public StockReceipt StockReceipt { get; set; }

        public int? ProductId { get; set; }
        public Product Product { get; set; }

        /// <summary>
        /// This is a bare id with no navigation property.
        /// </summary>
        public int? OrderProductId { get; set; }

        public int? MaterialId { get; set; }
        public Material Material { get; set; }

        public int StockMeasureUnitId { get; set; }
        public MeasureUnit StockMeasureUnit { get; set; }
        public StockTransactionTypes StockTransactionType { get; set; }
        public decimal? UnitPrice { get; set; }
        public decimal Quantity { get; set; }
        public decimal QuantityReceipt { get; set; }
        public decimal? TotalPrice { get; set; }
        public decimal? CurrencyTotalPrice { get; set; }
        /// <summary>
        /// Starts at 1, so a record built without setting it carries a rate of 1 rather than 0.
        /// </summary>
        public decimal OrganizationCurrencyExchangeRate { get; set; } = 1;
        public string Description { get; set; }

        public int EndOfDayId { get; set; }
        public EndOfDay EndOfDay { get; set; }

        public DateTime TranDate { get; set; }

        public int CreatedByUserId { get; set; }
        public DateTime CreatedOn { get; set; }

        public int OrganizationId { get; set; }
        public Organization Organization { get; set; }

    }
}
