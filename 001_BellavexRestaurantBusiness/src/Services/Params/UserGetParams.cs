/*
 * Summary and translation options; the flags default to false and the language id to 0.
 */
namespace Bellavex.Restaurant.Business.Services.Params;

public class UserGetParams 
{
    public bool Summary { get; set; }
    public bool TranslateForUser { get; set; }
    public int LanguageIdToTranslate { get; set; }
}
