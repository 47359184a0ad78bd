/*
 * Translation options for fetching one measure unit: target language id and user-translation flag.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class MeasureUnitGetParams
	{
		public int LanguageIdToTranslate { get; set; }
		public bool TranslateForUser { get; set; }
	}
}
