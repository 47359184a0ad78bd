/*
 * Printer list filters: search, deleted, key-value, table group, printer type, active flag and one
 * nullable flag per writer kind, each left unset when null.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class PrinterGetAllParams
	{
		public string Search { get; set; }
		public bool Deleted { get; set; }
		public bool KeyValue { get; set; }
		public int TableGroupId { get; set; }
		public bool? PacketWriter { get; set; }
		public bool? ComeGetWriter { get; set; }
		public bool? SelfServiceWriter { get; set; }
		public bool? NamedServiceWriter { get; set; }
		public bool? AnyTimeWriter { get; set; }
		public bool? ServeWriter { get; set; }
		public bool? IsActive { get; set; }
		public int? PrinterTypeId { get; set; }
	}
}
