/*
 * Delete values for an app license: activation key plus an optional organization id.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class AppLicenseDeleteParams
	{
		public string ActivationKey { get; set; }
		public int? OrganizationId { get; set; }
	}
}
