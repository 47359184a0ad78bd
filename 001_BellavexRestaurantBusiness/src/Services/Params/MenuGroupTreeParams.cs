/*
 * Options for a menu group tree: key-value output plus translation language and flag.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class MenuGroupTreeParams
	{
		public bool KeyValue { get; set; }
		public int LanguageIdToTranslate { get; set; }
		public bool TranslateForUser { get; set; }
	}
}
