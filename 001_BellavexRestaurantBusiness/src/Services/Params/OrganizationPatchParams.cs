/*
 * Both flags are nullable, so a patch can change Deleted or TrackStocks alone.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class OrganizationPatchParams
	{
		public bool? Deleted { get; set; }
		public bool? TrackStocks { get; set; }
	}
}
