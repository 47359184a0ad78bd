/*
 * Defines the payment method shapes: a patch that only carries Deleted, create and update bodies,
 * the full read view and a key-value reference. Create and update refer to the source by
 * PaymentSourceId, while the read view nests a PaymentSourceDto. SystemDefined and the timestamps
 * appear only on the read view.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    
    public class PatchPaymentMethodDto 
    {
        /// <summary>
        /// Nullable, so a patch can leave Deleted out as null as well as set it to true or false.
        /// </summary>
        public bool? Deleted { get; set; }
        
    }

    public class PaymentMethodCreateDto 
    {
        public string Name { get; set; }

        public bool CustomerSelect { get; set; }
        public string ErpIntegrationKey { get; set; }
        public int PaymentSourceId { get; set; }

        public bool UseTakeaway { get; set; }
        public bool UsePayment { get; set; }
        
    }

    public class PaymentMethodDto 
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool UseTakeaway { get; set; }
        public bool UsePayment { get; set; }

        
        public string ErpIntegrationKey { get; set; }

        public PaymentSourceDto PaymentSource { get; set; }

        public bool SystemDefined { get; set; }
        public bool CustomerSelect { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }

    }

    public class PaymentMethodKeyValueDto 
    {
        public int Id { get; set; }
        public string Name { get; set; }
        
    }

    public class PaymentMethodUpdateDto 
    {

        public string Name { get; set; }

        public bool CustomerSelect { get; set; }
        public bool UseTakeaway { get; set; }
        public int PaymentSourceId { get; set; }
        public bool UsePayment { get; set; }
        public string ErpIntegrationKey { get; set; }

    }
}
