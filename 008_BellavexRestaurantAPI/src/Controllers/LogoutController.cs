/*
 * Ends the calling user's sessions at api/v1/Logout through AuthenticationService, either only the
 * current client session or every session. Access needs the Logout policy with the Read claim, and
 * the licence check is skipped.
 */
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.Business;
using Bellavex.Restaurant.API.Authorization;
using Bellavex.Restaurant.Entity.Enums;
using Microsoft.AspNetCore.Mvc;

namespace Bellavex.Restaurant.API.Controllers
{
    [ApiController]
    [Route("api/v1/[controller]")]
    [SkipLicenceCheck()]
    public class LogoutController : ControllerBase
    {
        private readonly AuthenticationService _authService;
        private readonly ResponseBuilder _res;

        public LogoutController(AuthenticationService authService, ResponseBuilder res)
        {
            _authService = authService;
            _res = res;
        }

        [PolicyAuthorize(PolicyEnum.Logout, AuthorityClaimEnum.Read)]
        [HttpPost()]
        public async Task<IActionResult> Logout([FromQuery] bool? AllClient)
        {
            // Id and ClientStamp are read from HttpContext.Items, so they must be stored there
            // earlier in the request pipeline. The cast and the ToString call expect both keys to
            // be present.
            var Id = (int)HttpContext.Items["Id"]!;
            var ClientStamp = HttpContext.Items["ClientStamp"].ToString();
            // Only an explicit true ends every session. A missing or false AllClient ends just the
            // session that matches this ClientStamp.
            if (AllClient == true)
            {
                var s = await _authService.AllSessionLogoutAsync(Id);
            }
            else
            {
                var s = await _authService.SessionLogoutAsync(Id, ClientStamp!);
            }
            return Ok(_res.Success());
        }
    }
}
