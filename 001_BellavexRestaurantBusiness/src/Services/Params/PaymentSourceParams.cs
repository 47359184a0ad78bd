/*
 * Carries no values and declares only an empty constructor.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class PaymentSourceParams
	{
		public PaymentSourceParams()
		{
		}
	}
}
