/*
 * One flat row that joins product, material, serving, measure unit and end-of-day ids. Each part
 * carries its name and ERP key where given, so a reader needs no further lookups.
 */
using System;
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class MaterialTransactionDto {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public string ProductErpIntegrationKey { get; set; }
        /// <summary>
        /// Nullable while ProductId is not, so a row can carry a product with no material.
        /// </summary>
        public int? MaterialId { get; set; }
        public string MaterialName { get; set; }
        public string MaterialErpIntegrationKey { get; set; }
        public int ServingId { get; set; }
        public string ServingTypeName { get; set; }
        public decimal TotalQuantity { get; set; }
        public int EndOfDayId { get; set; }
        public int MeasureUnitId { get; set; }
        public string MeasureUnitName { get; set; }
        public string MeasureUnitErpIntegrationKey { get; set; }
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// Both are nullable, so a row may leave the count and the product flag unset.
        /// </summary>
        public int? ItemCount { get; set; }
        public bool? IsProductTran { get; set; }
    }
}
