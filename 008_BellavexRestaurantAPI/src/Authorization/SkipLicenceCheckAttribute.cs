/*
 * Marker: RequiresLicenceAttribute skips its licence check when this filter is present.
 */
using Microsoft.AspNetCore.Mvc.Filters;

namespace Bellavex.Restaurant.API.Authorization
{
    public class SkipLicenceCheckAttribute : ActionFilterAttribute
    {

    }
}
