/*
 * Plain data row of a sold product: ids, name, ERP key, count, serving, currency unit, end-of-day
 * id and three decimal totals.
 */
namespace PrisaRel.ErpIntg.UI.GridModel
{
    public class SalesGridModel
    {
        public int Id { get; set; }

        public int OrganizationId { get; set; }

        public int CardID { get; set; }

        public int ProductId { get; set; }

        public string ProductName { get; set; }

        public string ProductErpIntegrationKey { get; set; }

        public int ProductCount { get; set; }

        public int ServingId { get; set; }

        public string ServingTypeName { get; set; }

        /// <summary>
        /// The three totals are stored as given; nothing here derives one from another.
        /// </summary>
        public decimal TotalPrice { get; set; }

        public decimal TotalProductPrice { get; set; }

        public decimal TotalFeaturePrice { get; set; }

        public int CurrencyUnitId { get; set; }

        public int EndOfDayId { get; set; }
    }

}
