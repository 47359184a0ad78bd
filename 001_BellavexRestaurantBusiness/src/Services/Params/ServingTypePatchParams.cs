/*
 * Holds a nullable Deleted flag for patching a serving type; null leaves it unset.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class ServingTypePatchParams
	{
		public bool? Deleted { get; set; }
	}
}
