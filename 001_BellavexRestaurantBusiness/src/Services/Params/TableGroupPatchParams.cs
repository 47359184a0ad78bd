/*
 * Nullable Deleted and Active flags, so either can be left unset.
 */
namespace Bellavex.Restaurant.Business.Services.Params;

public class TableGroupPatchParams
{
    public bool? Deleted { get; set; }
    public bool? Active { get; set; }
}
