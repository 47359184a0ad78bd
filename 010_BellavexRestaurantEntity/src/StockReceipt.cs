/*
 * Holds the header of a stock receipt. It records the receipt type, the end-of-day period and
 * transaction date, who created and updated it, a processed flag and the organization.
 */
using Bellavex.Restaurant.Entity.Enums;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Bellavex.Restaurant.Entity
{
    public class StockReceipt : IEntityWithKey<Guid>
    {
        /// <summary>
        /// The database does not generate this key, so code must assign a Guid before insert.
        /// Otherwise it is saved as Guid.Empty.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id { get; set; }
        public string Description { get; set; }
        public StockReceiptTypes StockReceiptType { get; set; }

        public int EndOfDayId { get; set; }
        public EndOfDay EndOfDay { get; set; }

        public DateTime TranDate { get; set; }

        public int CreatedByUserId { get; set; }
        public User CreatedByUser { get; set; }
        public DateTime CreatedOn { get; set; }

        public bool IsProcessed { get; set; }

        /// <summary>
        /// The three update fields are nullable and stay null until a change is recorded.
        /// </summary>
        public int? UpdatedByUserId { get; set; }
        public User UpdatedByUser { get; set; }
        public DateTime? UpdatedOn { get; set; }

        public int OrganizationId { get; set; }
        public Organization Organization { get; set; }

    }
}
