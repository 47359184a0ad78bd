/*
 * Options for listing monitors: detail, deleted and key-value flags, search text and table group
 * id.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class MonitorGetAllParams
	{
		public bool Detail { get; set; }
		public string Search { get; set; }
		public bool Deleted { get; set; }
		public bool KeyValue { get; set; }
		public int TableGroupId { get; set; }
	}
}
