namespace Bellavex.Restaurant.Business.Services.Params
{
	/// <summary>
	/// PacketWriter, ComeGetWriter and AnyTimeWriter have no setter, so they are always null and
	/// cannot be set from a request.
	/// </summary>
	public class PrinterGetAllParams
	{
		public string Search { get; set; }
		public bool Deleted { get; set; }
		public bool KeyValue { get; set; }
		public int TableGroupId { get; set; }
		public bool? PacketWriter { get; }
		public bool? ComeGetWriter { get; }
		public bool? SelfServiceWriter { get; set; }
		public bool? NamedServiceWriter { get; set; }
		public bool? AnyTimeWriter { get; }
		public bool? ServeWriter { get; set; }
		public bool? IsActive { get; set; }
		public int? PrinterTypeId { get; set; }
	}
}
