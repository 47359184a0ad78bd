/*
 * Query options for listing products: menu, purchase, case and favorite flags, key-value output,
 * search text, translation options, clone and active flags, record scope, menu group, origin and
 * language ids.
 */
using Bellavex.Restaurant.Data.Common.Interfaces;

namespace Bellavex.Restaurant.Business.Services.Params
{
	public class ProductGetAllParams : IPaginationParams
	{
		public bool ProductWithMenu { get; set; }
		public bool KeyValue { get; set; }
		public bool Purchase { get; set; }
		public bool Case { get; set; }
		public string Search { get; set; }
		public int LanguageIdToTranslate { get; set; }
		public bool TranslateForUser { get; set; }
		public bool? Clone { get; set; }
		public int RecordScopeId { get; set; }
		public int MenuGroupId { get; set; }
		public int OriginId { get; set; }
		public int LanguageId { get; set; }
		public bool Deleted { get; set; }
		public bool Favorite { get; set; }
		public bool? Active { get; set; }
		public bool Pagination { get; set; }
		/// <summary>
		/// Paging starts at page 1 with 10 per page unless the caller sets other values.
		/// </summary>
		public int Page { get; set; } = 1;
		public int PerPage { get; set; } = 10;
	}
}
