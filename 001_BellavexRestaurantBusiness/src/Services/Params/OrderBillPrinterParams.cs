/*
 * Names the client device by UUID and the printer name for printing an order bill.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class OrderBillPrinterParams
	{
		public string ClientUUID { get; set; }
		public string PrinterName { get; set; }
	}
}
