/*
 * Flattens one sold product line into a single row: product and serving ids with display names, an
 * ERP integration key, a count, three price totals, the end-of-day id and a creation time. Nothing
 * here ties the three totals together, so whatever fills the row decides how TotalPrice relates to
 * the product and feature totals.
 */
using System;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class SalesTransactionDto
    {
        public int Id { get; set; }

        public int ProductId { get; set; }

        public string ProductName { get; set; }

        public string ProductErpIntegrationKey { get; set; }

        public int ServingId { get; set; }

        public string ServingTypeName { get; set; }

        public int ProductCount { get; set; }

        public decimal TotalProductPrice { get; set; }

        public decimal TotalFeaturePrice { get; set; }

        public decimal TotalPrice { get; set; }

        public int EndOfDayId { get; set; }

        public DateTime CreateDate { get; set; }

        /// <summary>
        /// Nullable status id; the status name is a separate string, so either can be missing.
        /// </summary>
        public int? OrderProductStatusId { get; set; }

        public string OrderProductStatusName { get; set; }
    }
}
