/*
 * Exposes organization records over HTTP under api/v1/Organization, handing each request to
 * OrganizationService and shaping the reply. GetAll picks one of three service listings from query
 * flags, Get returns one record, and Patch and Update change a record by id. The two read actions
 * are marked SkipLicenceCheck, while the two write actions require the Organization policy.
 */
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Authorization;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.API.Controllers;

[ApiController]
[Route("api/v1/[controller]")]
public class OrganizationController : ControllerBase
{
    private readonly OrganizationService _organizationService;
    private readonly ResponseBuilder _res;

    public OrganizationController(OrganizationService organizationService, ResponseBuilder res)
    {
        _organizationService = organizationService;
        _res = res;
    }

    [PolicyAuthorize(PolicyEnum.PaymentType, AuthorityClaimEnum.OrganizationGetAll)]
    [HttpGet, SkipLicenceCheck]
    public async Task<IActionResult> GetAll([FromQuery] OrganizationGetAllParams prm)
    {
        
        // Flags are checked in order, so Detail wins over KeyValue. With Detail and KeyValue both
        // true the detail listing is returned, and with neither set the summary listing is the
        // fallback.
        if (prm.Detail)
        {
            var s = await _organizationService.GetAllDetailAsync(prm);
            return s.Success();
        }
      
        if (prm.KeyValue)
        {
            var s = await _organizationService.GetAllKeyValueAsync(prm);
            return s.Success();
        }
        
        var l = await _organizationService.GetAllSummaryAsync(prm);
        return l.Success();
    }

    [PolicyAuthorize(PolicyEnum.PaymentType, AuthorityClaimEnum.OrganizationGetAll)]
    [HttpGet("{id}"), SkipLicenceCheck]
    public async Task<IActionResult> Get(int id)
    {
        var data = await _organizationService.GetAsync(id);
        return data.Success();
    }

    [PolicyAuthorize(PolicyEnum.Organization, AuthorityClaimEnum.OrganizationUpdate)]
    [HttpPatch("{id}")]
    public async Task<IActionResult> Patch(int id, [FromBody] OrganizationPatchParams prm)
    {
        await _organizationService.PatchAsync(id,prm);
        // PatchAsync's return value is not used, and the client gets status 200 with an empty
        // ResponseBuilder success body.
        return StatusCode(200, _res.Success());
    }

    [PolicyAuthorize(PolicyEnum.Organization, AuthorityClaimEnum.OrganizationUpdate)]
    [HttpPut("{id}")]
    public async Task<IActionResult> Update(int id, [FromBody] Business.Services.Dto.OrganizationUpdateDto organization)
    {
        // Unlike Patch, this returns the updated data directly as the body, without going through
        // ResponseBuilder.
        var data = await _organizationService.UpdateAsync(id, organization);
        return Ok(data);
    }
}
