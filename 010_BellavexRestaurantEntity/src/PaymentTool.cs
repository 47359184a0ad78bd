/*
 * A soft-deletable tool belonging to one PaymentMethod through PaymentMethodId. Like its method,
 * it carries optional ERP and system-defined keys, and it lists the Payments that used it.
 */
using Bellavex.Restaurant.Entity.EntityInterface;
using System;
using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity
{
    public class PaymentTool : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }

        public string Name { get; set; }
        
        public int PaymentMethodId { get; set; }
        
        public string? ErpIntegrationKey { get; set; }

        public int? SystemDefinedKey { get; set; }

        public DateTime CreateDate { get; set; }

        public DateTime UpdateDate { get; set; }

        public bool Deleted { get; set; }

        public PaymentMethod PaymentMethod { get; set; }

        public List<Payment> Payments { get; set; }
    }
}
