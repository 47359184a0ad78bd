/*
 * Lookup values for license clients: activation key, AppId, SysId and an optional nullable status.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class AppLicenseClientGetParams
	{
		public string ActivationKey { get; set; }
		public int AppId { get; set; }
		public int SysId { get; set; }
		public bool? Status { get; set; }
	}
}
