/*
 * Filters recipes of a feature serving by serving id, deleted flag and search text.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class FeatureServingRecipeGetAllParams
	{
		public int ServingId { get; set; }
		public bool Deleted { get; set; }
		public string Search { get; set; }
	}
}
