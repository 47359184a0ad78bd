/*
 * Describes one printer's routing for one ordered product: printer id, name and client UUID, table
 * group, printer type and the service kinds it writes. CloneFor reuses one printer description for
 * another product line without changing the source.
 */
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services.Params
{
	public class ProductPrinterParams
	{
		public int PrinterId { get; set; }
		public string PrinterName { get; set; }
		public string ClientUUID { get; set; }
		public int ProductId { get; set; }
		public int OrderProductId { get; set; }
		public int? TableGroupId { get; set; }
		public PrinterTypesEnum PrinterTypeEnum { get; set; }
		public bool ServeWriter { get; set; }
		public bool PacketWriter { get; set; }
		public bool ComeGetWriter { get; set; }
		public bool AnyTimeWriter { get; set; }
		public bool SelfServiceWriter { get; set; }
		public bool NamedServiceWriter { get; set; }
		/// <summary>
		/// Builds a new instance that copies every property from source except ProductId and
		/// OrderProductId, which come from the arguments; a null source throws
		/// NullReferenceException.
		/// </summary>
		public static ProductPrinterParams CloneFor(int productId, int orderProductId, ProductPrinterParams source)
		{
			return new ProductPrinterParams
			{
				PrinterId = source.PrinterId,
				PrinterName = source.PrinterName,
				ClientUUID = source.ClientUUID,
				ProductId = productId,
				OrderProductId = orderProductId,
				TableGroupId = source.TableGroupId,
				PrinterTypeEnum = source.PrinterTypeEnum,
				ServeWriter = source.ServeWriter,
				PacketWriter = source.PacketWriter,
				ComeGetWriter = source.ComeGetWriter,
				SelfServiceWriter = source.SelfServiceWriter,
				NamedServiceWriter = source.NamedServiceWriter,
				AnyTimeWriter = source.AnyTimeWriter
			};
		}
	}
}
