/*
 * Filters printer report logs by client UUID, order id and optional start and end dates.
 */
using System;
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class PrinterReportLogGetParams
	{
		public string ClientUuid { get; set; }
		public int OrderId { get; set; }
		public DateTime? StartDate { get; set; }
		public DateTime? EndDate { get; set; }
	}
}
