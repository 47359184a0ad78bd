/*
 * Options for fetching one product: translation language and flag, plus summary and purchase
 * flags.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class ProductGetParams
	{
		public int LanguageIdToTranslate { get; set; }
		public bool TranslateForUser { get; set; }
		public bool Summary { get; set; }
		public bool Purchase { get; set; }
	}
}
