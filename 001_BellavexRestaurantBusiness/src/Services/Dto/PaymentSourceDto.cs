/*
 * Id and name of a payment source, nested in the payment method read view.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{ 
    public class  PaymentSourceDto 
    { 
    
        public int Id { get; set; }
        public string Name { get; set; }

    }
}
