/*
 * Options for fetching one menu: translation language, user-translation flag and summary flag.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class MenuGetParams
	{
		public int LanguageIdToTranslate { get; set; }
		public bool TranslateForUser { get; set; }
		public bool Summary { get; set; }
	}
}
