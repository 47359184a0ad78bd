/*
 * Identifies a license client to delete by activation key and license service id.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class AppLicenseClientDeleteParams
	{
		public string ActivationKey { get; set; }
		public int SysLicenseServiceId { get; set; }
	}
}
