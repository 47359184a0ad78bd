namespace Bellavex.Restaurant.Business.Services.Params
{
	/// <summary>
	/// The nullable ids filter only when they are set. QueryOpenEndOfDay is meant to target the
	/// open end of day.
	/// </summary>
	public class SumReportParams
	{
		public int? OrderSourceId { get; set; }
		public int? OrderTypeId { get; set; }
		public int? OrderStatusId { get; set; }
		public bool Packet { get; set; }
		public bool Serve { get; set; }
		public bool ComeGetIt { get; set; }
		public bool SelfService { get; set; }
		public bool NamedService { get; set; }
		public bool? DoEndOfDay { get; set; }
		public int? EndOfDayId { get; set; }
		public bool QueryOpenEndOfDay { get; set; }
		/// <summary>
		/// Only orders still as they were created (open or pre-order); otherwise the others.
		/// </summary>
		public bool CreatedOnly { get; set; }
		public List<int>? OrderStatusIds { get; set; }
		public int? OrganizationId { get; set; }
		/// <summary>
		/// Inclusive bounds on the order's creation date.
		/// </summary>
		public DateTime? StartDate { get; set; }
		public DateTime? EndDate { get; set; }
	}
}
