/*
 * Read model for one stock receipt, filled by StockReceiptQuery.Select with the creating and
 * updating users' names flattened in beside their ids.
 */
using Bellavex.Restaurant.Entity.Enums;
using System;

namespace Bellavex.Restaurant.Business.Services.Stock
{
    public class StockReceiptDto
    {
        public Guid Id { get; set; }

        public string Description { get; set; }

        public StockReceiptTypes StockReceiptType { get; set; }

        /// <summary>
        /// Set from the enum value's ToString in the projection, so it holds the member name.
        /// </summary>
        public string StockReceiptTypeName { get; set; }

        public int EndOfDayId { get; set; }

        public DateTime TranDate { get; set; }

        public int CreatedByUserId { get; set; }

        public string CreatedByUserName { get; set; }

        public string CreatedByUserLastName { get; set; }

        public DateTime CreatedOn { get; set; }

        public bool IsProcessed { get; set; }

        /// <summary>
        /// These four stay null when the receipt has no updating user.
        /// </summary>
        public int? UpdatedByUserId { get; set; }

        public string? UpdatedByUserName { get; set; }

        public string? UpdatedByUserLastName { get; set; }

        public DateTime? UpdatedOn { get; set; }
    }
}
