/*
 * A Deleted flag, false unless set, plus a search string that may be null.
 */
namespace Bellavex.Restaurant.Business.Services.Params;

public class TaxDefinitionGetAllParams
{
    public bool Deleted { get; set; }
    public string Search { get; set; }

}
