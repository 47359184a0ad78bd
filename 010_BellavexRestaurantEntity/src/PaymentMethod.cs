/*
 * Defines a soft-deletable payment method with UseTakeaway, UsePayment and CustomerSelect flags
 * and optional ERP and system-defined keys. It belongs to one PaymentSource and lists its
 * PaymentTools and the Payments made with it.
 */
using Bellavex.Restaurant.Entity.EntityInterface;
using System;
using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity
{
    //Payment Type

    public class PaymentMethod : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public bool UseTakeaway { get; set; }

        public bool UsePayment { get; set; }

        /// <summary>
        /// Sistem Varsayılanı mı?
        /// </summary>
        public bool SystemDefined { get; set; }
        
        public string? ErpIntegrationKey { get; set; }

        /// <summary>
        /// This key is nullable and separate from the SystemDefined flag. Nothing here ties the two
        /// together, so either can be set without the other.
        /// </summary>
        public int? SystemDefinedKey { get; set; }
        
        public bool CustomerSelect { get; set; }
        
        public int PaymentSourceId { get; set; }

        public DateTime CreateDate { get; set; }

        public DateTime UpdateDate { get; set; }

        public List<PaymentTool> PaymentTools { get; set; }

        public List<Payment> Payments { get; set; }
        
        public PaymentSource PaymentSource { get; set; }
        
        public bool Deleted { get; set; }
    }
}
