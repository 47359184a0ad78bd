/*
 * Flattens a payment total tied to an EndOfDayId into the ids, names and ERP integration keys of
 * its method, tool, source and type.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{

    public class PaymentTransactionDto 
    {

        public int Id { get; set; }
        public int PaymentMethodId { get; set; }

        public string PaymentMethodName { get; set; }

        public string PaymentMethodErpIntegrationKey { get; set; }
        /// <summary>
        /// Tool and type ids are nullable, while the method and source ids are plain ints that are
        /// always present.
        /// </summary>
        public int? PaymentToolId { get; set; }

        public string PaymentToolName { get; set; }

        public int PaymentSourceId { get; set; }

        public string PaymentSourceName { get; set; }

        public string PaymentToolErpIntegrationKey { get; set; }
        public int EndOfDayId { get; set; }

        public decimal TotalPrice { get; set; }

        public int? PaymentTypeId { get; set; }

        public string PaymentTypeName { get; set; }
 
        


    }
}
