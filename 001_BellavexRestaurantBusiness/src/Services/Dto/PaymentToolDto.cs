/*
 * Defines the payment tool shapes. There is a Deleted-only patch and create and update bodies that
 * name the parent by PaymentMethodId. A read view nests that method as a key-value pair, and a
 * short key-value reference completes the set.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    
    public class PatchPaymentToolDto 
    {
        /// <summary>
        /// Nullable, which gives three states: absent, true or false.
        /// </summary>
        public bool? Deleted { get; set; }
    }

    public class PaymentToolCreateDto 
    {       
        public string Name { get; set; }
        
        public string ErpIntegrationKey { get; set; }
        public int PaymentMethodId { get; set; }
    }

    public class PaymentToolDto 
    {
        public int Id { get; set; }
        public string Name { get; set; }
       
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public string ErpIntegrationKey { get; set; }

        /// <summary>
        /// Carries only the id and name of the parent method, not its full PaymentMethodDto.
        /// </summary>
        public PaymentMethodKeyValueDto PaymentMethod { get; set; }
        
    }
    
    public class PaymentToolKeyValueDto 
    {
        public int Id { get; set; }
        public string Name { get; set; }
        
    }

    public class PaymentToolUpdateDto 
    {
        public string Name { get; set; }
        
        public string ErpIntegrationKey { get; set; }
        public int PaymentMethodId { get; set; }

        
    }
}
