/*
 * Translation options for fetching one serving type: target language id and user-translation flag.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class ServingTypeGetParams
	{
		public int LanguageIdToTranslate { get; set; }
		public bool TranslateForUser { get; set; }
	}
}
