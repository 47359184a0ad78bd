/*
 * Filters payments by payment type, payment method and payment tool ids.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class PaymentGetAllParams
	{
		public int PaymentTypeId { get; set; }
		public int PaymentMethodId { get; set; }
		public int PaymentToolId { get; set; }
	}
}
