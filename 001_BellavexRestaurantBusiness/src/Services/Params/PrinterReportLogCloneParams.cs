/*
 * Identifies a printer report log entry to clone by its id.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class PrinterReportLogCloneParams
	{
		public int Id { get; set; }
	}
}
