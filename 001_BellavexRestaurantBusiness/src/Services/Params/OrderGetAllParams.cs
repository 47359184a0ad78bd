/*
 * Filters for listing orders by table, source, customer, courier, type, employee, status and
 * end-of-day, plus service-kind flags, paging, translation options and the last editing client.
 */
using Bellavex.Restaurant.Data.Common.Interfaces;

namespace Bellavex.Restaurant.Business.Services.Params
{
	public class OrderGetAllParams : IPaginationParams
	{
		public int LanguageIdToTranslate { get; set; }
		public bool TranslateForUser { get; set; }
		public int TableId { get; set; }
		public int OrderSourceId { get; set; }
		public int CustomerId { get; set; }
		public int CourierId { get; set; }
		public int OrderTypeId { get; set; }
		public int EmployeeId { get; set; }
		public int OrderStatusId { get; set; }
		/// <summary>
		/// Unless set otherwise, HideCanceled and OpenOrder both start true, while the other plain
		/// bool flags start false.
		/// </summary>
		public bool HideCanceled { get; set; } = true;
		public bool OpenOrder { get; set; } = true;
		public bool Packet { get; set; }
		public bool Serve { get; set; }
		public bool ComeGetIt { get; set; }
		public bool SelfService { get; set; }
		public bool NamedService { get; set; }
		/// <summary>
		/// Nullable, so it can stay unset, unlike the plain bool flags here.
		/// </summary>
		public bool? DoEndOfDay { get; set; }
		public int EndOfDayId { get; set; }
		public bool All { get; set; }
		public bool Pagination { get; set; }
		/// <summary>
		/// Paging starts at page 1 with 10 per page unless the caller sets other values.
		/// </summary>
		public int Page { get; set; } = 1;
		public int PerPage { get; set; } = 10;

		public string LastEditedByClientName { get; set; }
		public int? LastEditedByClientId { get; set; }
		public string LastEditedByClientUuid { get; set; }
	}
}
