/*
 * Plain data row pairing payment method, tool and source ids with their names and ERP keys, tied
 * to an end-of-day id and a decimal total.
 */
namespace PrisaRel.ErpIntg.UI.GridModel
{
    public class PaymentGridModel
    {
        public int Id { get; set; }

        public int OrganizationId { get; set; }

        public int CardID { get; set; }

        public int PaymentMethodId { get; set; }

        public string PaymentMethodName { get; set; }
        public string PaymentMethodErpIntegrationKey { get; set; }

        /// <summary>
        /// Nullable, so a row may carry no tool id at all.
        /// </summary>
        public int? PaymentToolId { get; set; }

        public string PaymentToolName { get; set; }

        public int PaymentSourceId { get; set; }

        public string PaymentSourceName { get; set; }
        public string PaymentToolErpIntegrationKey { get; set; }

        public int EndOfDayId { get; set; }

        public decimal TotalPrice { get; set; }
    }

}
