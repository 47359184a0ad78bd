using System.Collections.Generic;

namespace Bellavex.Restaurant.Business.Services.Params
{
	/// <summary>
	/// One printer's share of an order print: printer id, name, client UUID and the products it
	/// prints.
	/// </summary>
	public class OrderProductPrinterParams
	{
		public int PrinterId { get; set; }
		public string PrinterName { get; set; }
		public string ClientUUID { get; set; }
		public List<SelectForPrintOrderProductParams> PrintedProducts { get; set; }
	}
}
