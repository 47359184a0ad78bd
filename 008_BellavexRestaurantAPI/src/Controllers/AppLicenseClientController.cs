/*
 * Exposes endpoints under api/v1/AppLicenseClient that hand the JSON body and the OrganizationId
 * request header straight to AppLicenseClientService. Each action wraps whatever the service
 * returns with ResponseBuilder.Success inside a 200 response. The controller keeps no state beyond
 * its two injected collaborators, so requests are independent, and any validation or organization
 * scoping is left to the service. All four actions are gated by the ReadAuthority policy.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.API.Controllers
{
    [ApiController]
    [Route("api/v1/[controller]")]
    public class AppLicenseClientController : ControllerBase
    {
        private readonly AppLicenseClientService _appLicenseClientService;
        private readonly ResponseBuilder _res;
        public AppLicenseClientController(AppLicenseClientService appLicenseClientService, ResponseBuilder res)
        {
            _appLicenseClientService = appLicenseClientService;
            _res = res;
        }

        [HttpPost("getallapplicenseclients")]
        [PolicyAuthorize(PolicyEnum.ReadAuthority)]
        public async Task<IActionResult> GetAllAppLicenseClientAsync([FromBody] AppLicenseClientGetParams prm, [FromHeader] int OrganizationId)
        {
            // The header value is passed on unchanged, so the service works on the organization
            // the caller names in OrganizationId, not one taken from the body.
            var res = await _appLicenseClientService.GetAppLicenseClientAsync(prm, OrganizationId);
            return Ok(_res.Success(res));
        }

        [HttpPost("addapplicenseclient")]
        [PolicyAuthorize(PolicyEnum.ReadAuthority)]
        public async Task<IActionResult> AddAppLicenseClientAsync([FromBody] AppLicenseClientCreateDto prm, [FromHeader] int OrganizationId)
        {
            var res = await _appLicenseClientService.AddAppLicenseClientAsync(prm, OrganizationId);
            return Ok(_res.Success(res));
        }

        [HttpPut("updateapplicenseclient")]
        [PolicyAuthorize(PolicyEnum.ReadAuthority)]
        public async Task<IActionResult> UpdateAppLicenseClientAsync([FromBody] AppLicenseClientUpdateDto prm, [FromHeader] int OrganizationId)
        {
            var res = await _appLicenseClientService.UpdateAppLicenseClientAsync(prm, OrganizationId);
            return Ok(_res.Success(res));
        }


        /// <summary>
        /// Although this is routed as an HTTP DELETE, its parameters are bound from the request
        /// body, and the work is done by the service's Clear method rather than a Delete method.
        /// </summary>
        [HttpDelete("clearapplicenseclient")]
        [PolicyAuthorize(PolicyEnum.ReadAuthority)]
        public async Task<IActionResult> DeleteAppLicenseClientAsync([FromBody] AppLicenseClientDeleteParams prm, [FromHeader] int OrganizationId)
        {
            var res = await _appLicenseClientService.ClearAppLicenseClientAsync(prm, OrganizationId);
            return Ok(_res.Success(res));
        }
    }
}
