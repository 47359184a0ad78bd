/*
 * Every flag is nullable, so a product patch can change any of the five alone.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class ProductPatchParams
	{
		public bool? Deleted { get; set; }
		public bool? Synchronous { get; set; }
		public bool? Active { get; set; }
		public bool? Favorite { get; set; }
		public bool? TrackStock { get; set; }
	}
}
