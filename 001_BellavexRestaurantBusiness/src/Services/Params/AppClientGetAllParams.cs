/*
 * Query values for listing app clients by activation key and application id.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class AppClientGetAllParams
	{
		public string ActivationKey { get; set; }
		public int ApplicationId { get; set; }
	}
}
