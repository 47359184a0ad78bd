/*
 * Filters serving recipe items by recipe id and deleted flag.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class ServingRecipeItemGetAllParams
	{
		public int ServingRecipeId { get; set; }
		public bool Deleted { get; set; }
	}
}
