/*
 * Query options for listing serving types: key-value output, search text, translation options,
 * system-defined and user-defined flags, record scope, language id and deleted flag.
 */
using Bellavex.Restaurant.Data.Common.Interfaces;

namespace Bellavex.Restaurant.Business.Services.Params
{
	public class ServingTypeGetAllParams : IPaginationParams
	{
		public bool KeyValue { get; set; }
		public string Search { get; set; }
		public int LanguageIdToTranslate { get; set; }
		public bool TranslateForUser { get; set; }
		public bool SystemDefined { get; set; }
		public bool UserDefined { get; set; }
		public int RecordScopeId { get; set; }
		public int LanguageId { get; set; }
		public bool Deleted { get; set; }
		public bool Pagination { get; set; }
		/// <summary>
		/// Paging starts at page 1 with 10 per page unless the caller sets other values.
		/// </summary>
		public int Page { get; set; } = 1;
		public int PerPage { get; set; } = 10;
	}
}
