/*
 * Filters payment tools by a deleted flag and payment method id.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class PaymentToolGetAllParams
	{
		public bool Deleted { get; set; }
		public int PaymentMethodId { get; set; }
	}
}
