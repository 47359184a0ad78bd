/*
 * Plain data row, with no behavior, that pairs ids with display names and ERP integration keys for
 * product, material and measure unit, plus an end-of-day id, a total quantity and a creation date.
 */
using System;

namespace PrisaRel.ErpIntg.UI.GridModel
{
    public class MaterialGridModel
    {
        public int Id { get; set; }

        public int OrganizationId { get; set; }

        public int CardID { get; set; }

        public int ProductId { get; set; }

        /// <summary>
        /// No initializer, so this and the other string properties stay null until assigned.
        /// </summary>
        public string ProductName { get; set; }
        public string ProductErpIntegrationKey { get; set; }

        public int MaterialId { get; set; }

        public string MaterialName { get; set; }
        public string MaterialErpIntegrationKey { get; set; }

        public int ServingId { get; set; }

        public string ServingTypeName { get; set; }

        public int EndOfDayId { get; set; }

        public decimal TotalQuantity { get; set; }

        public int MeasureUnitId { get; set; }

        public string MeasureUnitName { get; set; }
        public string MeasureUnitErpIntegrationKey { get; set; }

        public DateTime CreateDate { get; set; }
    }

}
