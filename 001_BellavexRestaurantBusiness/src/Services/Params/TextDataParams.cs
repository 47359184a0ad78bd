/*
 * Carries a single Key string, which is null until assigned.
 */
namespace Bellavex.Restaurant.Business.Services.Params;

public class TextDataParams
{
    public string Key { get;set; }
}
