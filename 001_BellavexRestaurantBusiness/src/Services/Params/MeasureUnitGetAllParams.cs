/*
 * Options for listing measure units: key-value output, deleted, system-defined and user-defined
 * flags, translation language, record scope, language id and search text.
 */
namespace Bellavex.Restaurant.Business.Services.Params
{
	public class MeasureUnitGetAllParams
	{
		public bool KeyValue { get; set; }
		public bool Deleted { get; set; }
		public int LanguageIdToTranslate { get; set; }
		public bool TranslateForUser { get; set; }
		public bool SystemDefined { get; set; }
		public bool UserDefined { get; set; }
		public int RecordScopeId { get; set; }
		public int LanguageId { get; set; }
		public string Search { get; set; }
	}
}
