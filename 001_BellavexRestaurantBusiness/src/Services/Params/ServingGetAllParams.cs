/*
 * Options for listing servings: display flags (Detail, Summary, KeyValue), translation settings,
 * id filters and state flags. Default and Active are nullable, so unset differs from false, and
 * the int ids default to 0.
 */
namespace Bellavex.Restaurant.Business.Services.Params;

public class ServingGetAllParams
{
    public bool Detail { get; set; }
    public bool Summary { get; set; }
    public int LanguageIdToTranslate { get; set; }
    public bool TranslateForUser { get; set; }
    public bool KeyValue { get; set; }
    public int ProductId { get; set; }
    public int RecordScopeId { get; set; }
    public bool SystemDefined { get; set; }
    public bool? Default { get; set; }
    public bool UserDefined { get; set; }
    public int CurrencyUnitId { get; set; }
    public bool Deleted { get; set; }
    public bool? Active { get; set; }
}
