/*
 * Models a stock material of an organization with a name, ERP integration key, stock measure unit,
 * optional critical stock quantity and its material transactions.
 */
using System;
using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity
{
    public class Material : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ErpIntegrationKey { get; set; }
        public int OrganizationId { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public bool Deleted { get; set; }
        public Organization Organization { get; set; }

        public List<MaterialTransaction> MaterialTransactions { get; set; }

        /// <summary>
        /// A nullable double, unlike the decimal quantities elsewhere, so a material can have no
        /// critical level set.
        /// </summary>
        public double? CriticalReportingStockQuantity { get; set; }

        public int StockMeasureUnitId { get; set; }
        public MeasureUnit StockMeasureUnit { get; set; }
    }
}
