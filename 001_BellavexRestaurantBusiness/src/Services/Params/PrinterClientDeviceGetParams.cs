/*
 * Identifies a printer client device by its UUID.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class PrinterClientDeviceGetParams
	{
		public string ClientUuid { get; set; }
	}
}
