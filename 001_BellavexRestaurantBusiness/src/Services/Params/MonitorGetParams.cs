/*
 * Holds one Summary flag used when fetching a single monitor.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class MonitorGetParams
	{
		public bool Summary { get; set; }
	}
}
