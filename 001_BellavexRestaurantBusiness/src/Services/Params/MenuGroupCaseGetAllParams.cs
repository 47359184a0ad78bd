/*
 * Lists cases of menu groups within one menu, with translation language and flag.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class MenuGroupCaseGetAllParams
	{
		public int MenuId { get; set; }
		public int LanguageIdToTranslate { get; set; }
		public bool TranslateForUser { get; set; }
	}
}
