/*
 * Payment transaction list filters: a deleted flag and search text.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class PaymentTransactionGetAllParams
	{
		public bool Deleted { get; set; }
		public string Search { get; set; }
	}
}
