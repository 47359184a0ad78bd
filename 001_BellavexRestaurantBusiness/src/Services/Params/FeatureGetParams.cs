/*
 * Translation options for fetching one feature: target language id and user-translation flag.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class FeatureGetParams
	{
		public int LanguageIdToTranslate { get; set; }
		public bool TranslateForUser { get; set; }
	}
}
