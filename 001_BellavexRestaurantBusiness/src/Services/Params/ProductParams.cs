/*
 * Product query options with detail, key-value, purchase, search, translation, language, deleted,
 * clone, active and paging values; Clone here is a plain bool, not nullable.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class ProductParams
	{
		public bool Detail { get; set; }
		public bool KeyValue { get; set; }
		public bool Purchase { get; set; }
		public string Search { get; set; }
		public int LanguageIdToTranslate { get; set; }
		public bool TranslateForUser { get; set; }
		public int LanguageId { get; set; }
		public bool Deleted { get; set; }
		public bool Clone { get; set; }
		public bool? Active { get; set; }
		public bool Pagination { get; set; }
		/// <summary>
		/// Page 1 with 10 per page by default.
		/// </summary>
		public int Page { get; set; } = 1;
		public int PerPage { get; set; } = 10;
	}
}
