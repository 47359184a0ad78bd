/*
 * Translation options for listing order item statuses: target language id and user-translation
 * flag.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class OrderItemStatusGetAllParams
	{
		public int LanguageIdToTranslate { get; set; }
		public bool TranslateForUser { get; set; }
	}
}
