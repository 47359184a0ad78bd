/*
 * Options for listing payment methods: key-value and deleted flags plus nullable takeaway, payment
 * and customer-select flags.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class PaymentMethodGetAllParams
	{
		public bool KeyValue { get; set; }
		public bool Deleted { get; set; }
		public bool? UseTakeaway { get; set; }
		public bool? UsePayment { get; set; }
		public bool? CustomerSelect { get; set; }
	}
}
