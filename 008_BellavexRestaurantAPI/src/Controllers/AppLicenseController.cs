/*
 * Serves license endpoints under api/v1/AppLicense, forwarding each request to AppLicenseService
 * and wrapping the result with ResponseBuilder.Success in a 200 response. Most actions pick a
 * target organization by preferring an id the caller supplies in the query string or body, falling
 * back to the organizationId header. The detail endpoint is the exception: it passes its optional
 * id through as is. All actions require the ReadAuthority policy.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Authorization;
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
    [SkipLicenceCheck]
    public class AppLicenseController : ControllerBase
    {
        private readonly AppLicenseService _appLicenseService;
        private readonly ResponseBuilder _res;
        public AppLicenseController(AppLicenseService appLicenseService, ResponseBuilder res)
        {
            _appLicenseService = appLicenseService;
            _res = res;
        }

        [HttpGet("getapplicense")]
        [PolicyAuthorize(PolicyEnum.ReadAuthority)]
        public async Task<IActionResult> GetAllAppLicenseAsync([FromQuery] int? orgId, [FromHeader] int organizationId)
        {
            // The query value wins over the header: a request with ?orgId=7 and header 3 reads
            // organization 7, and without the query parameter it reads 3.
            var id = orgId ?? organizationId;
            var res = await _appLicenseService.GetAppLicense(id);
            return Ok(_res.Success(res));
        }

        [HttpGet("getapplicense/detail")]
        [PolicyAuthorize(PolicyEnum.ReadAuthority)]
        public async Task<IActionResult> GetLicenseDetails([FromQuery] int? orgId)
        {
            // There is no header fallback here, so the service receives null when orgId is
            // omitted.
            var res = await _appLicenseService.GetLicenseDetails(orgId);
            return Ok(_res.Success(res));
        }

        [HttpPost("addapplicense")]
        [PolicyAuthorize(PolicyEnum.ReadAuthority)]
        public async Task<IActionResult> AddAppLicenseAsync([FromBody] AppLicenseCreateDto prm, [FromHeader] int organizationId)
        {
            // The body's OrganizationId overrides the header, matching the read endpoint, and the
            // same rule repeats in update and delete.
            var id = prm.OrganizationId ?? organizationId;
            var res = await _appLicenseService.AddAppLicenseAsync(prm, id);
            return Ok(_res.Success(res));
        }

        [HttpPut("updateapplicense")]
        [PolicyAuthorize(PolicyEnum.ReadAuthority)]
        public async Task<IActionResult> UpdateAppLicenseAsync([FromBody] AppLicenseUpdateDto prm, [FromHeader] int organizationId)
        {
            var id = prm.OrganizationId ?? organizationId;
            var res = await _appLicenseService.UpdateAppLicenseAsync(prm, id);
            return Ok(_res.Success(res));
        }

        [HttpDelete("deleteapplicense")]
        [PolicyAuthorize(PolicyEnum.ReadAuthority)]
        public async Task<IActionResult> DeleteAppLicenseAsync([FromBody] AppLicenseDeleteParams prm, [FromHeader] int organizationId)
        {
            var id = prm.OrganizationId ?? organizationId;
            var res = await _appLicenseService.DeleteAppLicenseAsync(prm, id);
            return Ok(_res.Success(res));
        }

    }
}
