/*
 * Options for fetching one menu group: translation language, user-translation flag and summary
 * flag.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class MenuGroupGetParams
	{
		public int LanguageIdToTranslate { get; set; }
		public bool TranslateForUser { get; set; }
		public bool Summary { get; set; }
	}
}
