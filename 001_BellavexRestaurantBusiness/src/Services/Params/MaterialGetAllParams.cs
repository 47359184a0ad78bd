/*
 * Material list filters; Deleted starts as false, not null, unless the caller sets it.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class MaterialGetAllParams
	{
		public string Search { get; set; }
		public bool? Deleted { get; set; } = false;
	}
}
