/*
 * Options for listing cashier products: menu id, translation language and flag, and a deleted
 * flag.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class ProductGetAllCashierParams
	{
		public int LanguageIdToTranslate { get; set; }
		public int MenuId { get; set; }
		public bool TranslateForUser { get; set; }
		public bool Deleted { get; set; }
	}
}
