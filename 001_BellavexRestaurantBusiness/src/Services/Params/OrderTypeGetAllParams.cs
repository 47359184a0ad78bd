/*
 * Translation options for listing order types: target language id and user-translation flag.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class OrderTypeGetAllParams
	{
		public int LanguageIdToTranslate { get; set; }
		public bool TranslateForUser { get; set; }
	}
}
