using Bellavex.Restaurant.Data.Common.Interfaces;

namespace Bellavex.Restaurant.Business.Services.Params
{
	/// <summary>
	/// Query options for listing organizations: detail, deleted and key-value flags, search text,
	/// company, default language and currency unit ids, and nullable stock tracking.
	/// </summary>
	public class OrganizationGetAllParams : IPaginationParams
	{
		public bool Detail { get; set; }
		public string Search { get; set; }
		public bool Deleted { get; set; }
		public bool KeyValue { get; set; }
		public int CompanyId { get; set; }
		public int DefaultLanguageId { get; set; }
		public int DefaultCurrencyUnitId { get; set; }
		public bool Pagination { get; set; }
		/// <summary>
		/// Page 1 with 10 per page unless the caller sets other values.
		/// </summary>
		public int Page { get; set; } = 1;
		public int PerPage { get; set; } = 10;
		public bool? TrackStocks { get; set; }
	}
}
