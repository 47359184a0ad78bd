/*
 * Options for fetching one feature group: translation language, user-translation flag and summary
 * flag.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class FeatureGroupGetParams
	{
		public int LanguageIdToTranslate { get; set; }
		public bool TranslateForUser { get; set; }
		public bool Summary { get; set; }
	}
}
