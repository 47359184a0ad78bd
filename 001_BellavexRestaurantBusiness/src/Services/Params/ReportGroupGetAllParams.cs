/*
 * Report group list filters: a nullable deleted flag and search text.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class ReportGroupGetAllParams
	{
		public bool? Deleted { get; set; }
		public string Search { get; set; }
	}
}
