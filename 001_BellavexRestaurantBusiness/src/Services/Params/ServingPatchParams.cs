/*
 * Three nullable flags, so a patch can leave any of them unset.
 */
namespace Bellavex.Restaurant.Business.Services.Params;

public class ServingPatchParams
{
    public bool? Deleted { get; set; }
    public bool? Active { get; set; }
    public bool? Default { get; set; }
}
