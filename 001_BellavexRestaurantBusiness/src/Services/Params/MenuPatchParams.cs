/*
 * Both flags are nullable, so a patch can change Deleted or Active alone.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class MenuPatchParams
	{
		public bool? Deleted { get; set; }
		public bool? Active { get; set; }
	}
}
