using System.Collections.Generic;

namespace Bellavex.Restaurant.Business.Services.Params
{
	/// <summary>
	/// Print request for one order: order and organization ids, moved and canceled flags, and
	/// per-printer product groups.
	/// </summary>
	public class OrderPrinterParams
	{
		public int OrderId { get; set; }
		public bool? IsMovedOrder { get; set; }
		public int OrganizationId { get; set; }
		public bool OrderCanceled { get; set; }
		public List<OrderProductPrinterParams> Products { get; set; }
	}
}
