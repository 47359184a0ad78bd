using Bellavex.Restaurant.Data.Common.Interfaces;

namespace Bellavex.Restaurant.Business.Services.Params
{
	/// <summary>
	/// Query options for listing menu groups: key-value output, translation options, record scope,
	/// parent and menu ids, search text, language id, deleted and nullable active flags.
	/// </summary>
	public class MenuGroupGetAllParams : IPaginationParams
	{
		public bool KeyValue { get; set; }
		public int LanguageIdToTranslate { get; set; }
		public bool TranslateForUser { get; set; }
		public int RecordScopeId { get; set; }
		public int ParentId { get; set; }
		public string Search { get; set; }
		public int LanguageId { get; set; }
		public int MenuId { get; set; }
		public bool Deleted { get; set; }
		public bool? Active { get; set; }
		public bool Pagination { get; set; }
		/// <summary>
		/// Paging starts at page 1 with 10 per page unless the caller sets other values.
		/// </summary>
		public int Page { get; set; } = 1;
		public int PerPage { get; set; } = 10;
	}
}
