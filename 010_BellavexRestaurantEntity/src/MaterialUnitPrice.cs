/*
 * Stores a material's unit price at a transaction date, with its stock measure unit, an exchange
 * rate to the organization's currency and the organization id.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Bellavex.Restaurant.Entity
{
    public class MaterialUnitPrice
    {
        /// <summary>
        /// Not generated by the database, so code must assign the Guid before saving.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id { get; set; }
        public int MaterialId { get; set; }

        public decimal UnitPrice { get; set; }
        public int StockMeasureUnitId { get; set; } //birim
        public DateTime TranDate { get; set; }
        /// <summary>
        /// New instances start with a rate of 1 unless another value is set.
        /// </summary>
        public decimal OrganizationCurrencyExchangeRate { get; set; } = 1;
        public DateTime CreatedOn { get; set; }

        public int OrganizationId { get; set; }
    }
}
