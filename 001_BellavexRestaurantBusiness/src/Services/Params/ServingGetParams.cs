
/*
 * Summary and translation options; every property defaults to false or 0.
 */
namespace Bellavex.Restaurant.Business.Services.Params;

public class ServingGetParams
{
    public bool Summary { get; set; }
    public int LanguageIdToTranslate { get; set; }
    public bool TranslateForUser { get; set; }
}
