/*
 * Records a TotalPrice against a payment method, an optional tool, a payment source, an end-of-day
 * id and an organization. Method, tool and source names and ERP keys are kept as stored copies
 * beside their ids. It implements no entity interface, and Organization is its only navigation
 * property; the other ids are plain values.
 */
using Bellavex.Restaurant.Entity.EntityInterface;

namespace Bellavex.Restaurant.Entity
{
    public class PaymentTransaction
    {
        public int Id { get; set; }

        public int PaymentMethodId { get; set; }
        
        public string PaymentMethodName { get; set; }

        public string? PaymentMethodErpIntegrationKey { get; set; }

        public int? PaymentToolId { get; set; }
        
        public string PaymentToolName { get; set; }

        public string? PaymentToolErpIntegrationKey { get; set; }

        public int PaymentSourceId { get; set; }
        
        public string PaymentSourceName { get; set; }
        
        public int EndOfDayId { get; set; }

        public int OrganizationId { get; set; }

        public decimal TotalPrice { get; set; }

        public Organization Organization { get; set; }

        public int? PaymentTypeId { get; set; }
    }
}
