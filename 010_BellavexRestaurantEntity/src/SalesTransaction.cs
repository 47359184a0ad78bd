/*
 * Records one sales line: the product, the serving, counts, three price totals, the currency, the
 * end-of-day id and the organization, plus an optional item status. The product and serving-type
 * names are stored as plain text next to their ids.
 */
using Bellavex.Restaurant.Entity.Enums;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Bellavex.Restaurant.Entity
{
    public class SalesTransaction
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public string ProductErpIntegrationKey { get; set; }
        public int ProductCount { get; set; }
        public int ServingId { get; set; }
        public string ServingTypeName { get; set; }
        public decimal TotalPrice { get; set; }
        public decimal TotalProductPrice { get; set; }
        public decimal TotalFeaturePrice { get; set; }
        public int CurrencyUnitId { get; set; }
        public int EndOfDayId { get; set; }
        public int OrganizationId { get; set; }
        public DateTime CreateDate { get; set; }
        public Organization Organization { get; set; }
        public int? OrderProductStatusId { get; set; }
        /// <summary>
        /// Gives a typed view over OrderProductStatusId that is not stored itself. Null maps to
        /// null in both directions, so setting null clears the stored id, and setting a member
        /// stores its int value.
        /// </summary>
        [NotMapped]
        public OrderItemStatusEnum? OrderStatusEnum
        {
            get => OrderProductStatusId != null ? (OrderItemStatusEnum)OrderProductStatusId : null;
            set => OrderProductStatusId = value != null ? (int?)value : null;
        }
    }
}
