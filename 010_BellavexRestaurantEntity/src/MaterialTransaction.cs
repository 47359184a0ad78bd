/*
 * Records a quantity movement for an end-of-day period, copying product, material, serving type
 * and measure unit names and ERP keys as text next to their ids. Only Material and Organization
 * are object references; the rest are plain values.
 */
using System;

namespace Bellavex.Restaurant.Entity
{
    public class MaterialTransaction
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }

        public string ProductErpIntegrationKey { get; set; }

        /// <summary>
        /// Nullable, so a transaction can exist with no material attached.
        /// </summary>
        public int? MaterialId { get; set; }

        public string MaterialName { get; set; }

        public string MaterialErpIntegrationKey { get; set; }

        public int ServingId { get; set; }

        public string ServingTypeName { get; set; }

        public int EndOfDayId { get; set; }

        public decimal TotalQuantity { get; set; }

        public int MeasureUnitId { get; set; }

        public string MeasureUnitName { get; set; }

        public string MeasureUnitErpIntegrationKey { get; set; }

        public int OrganizationId { get; set; }

        public DateTime CreateDate { get; set; }

        public Material Material { get; set; }

        public Organization Organization { get; set; }

        /// <summary>
        /// ItemCount and IsProductTran are both nullable, so a row may leave them unset.
        /// </summary>
        public int? ItemCount { get; set; }

        public bool? IsProductTran { get; set; }
    }
}
