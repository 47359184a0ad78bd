/*
 * Translation options for listing order sources: target language id and user-translation flag.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class OrderSourceGetAllParams
	{
		public int LanguageIdToTranslate { get; set; }
		public bool TranslateForUser { get; set; }
	}
}
