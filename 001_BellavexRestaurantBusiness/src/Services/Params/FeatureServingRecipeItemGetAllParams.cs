/*
 * Filters items of one feature serving recipe by recipe id, deleted flag and search text.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class FeatureServingRecipeItemGetAllParams
	{
		public int FeatureServingRecipeId { get; set; }
		public bool Deleted { get; set; }
		public string Search { get; set; }
	}
}
