/*
 * A Deleted flag, false by default, and a search string that may be null.
 */
namespace Bellavex.Restaurant.Business.Services.Params;

public class TakeawayAreaGetAllParams
{
    public bool Deleted { get; set; }
    public string Search { get; set; }
}
