/*
 * Exposes HTTP endpoints to list, read, create, patch, replace and delete takeaway areas, each
 * scoped to an organization taken from the OrganizationId request header. Each action is gated by
 * PolicyAuthorize, passes the route id, header value and bound query or body object to
 * TakeawayAreaService, and wraps the outcome with the injected ResponseBuilder. The two reads use
 * the Management policy, while create, patch, update and delete use Admin.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers.Authorization;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.API.Controllers;

/// <summary>
/// The [controller] token resolves to TakeawayArea, so every path here starts at
/// api/v1/TakeawayArea.
/// </summary>
[ApiController]
[Route("api/v1/[controller]")]
public class TakeawayAreaController : ControllerBase
{
    private readonly TakeawayAreaService _takeawayAreaService;
    private readonly ResponseBuilder _res;

    public TakeawayAreaController(TakeawayAreaService takeawayAreaService, ResponseBuilder res)
    {
        _takeawayAreaService = takeawayAreaService;
        _res = res;

    }

    [HttpGet]
    [PolicyAuthorize(PolicyEnum.Management, AuthorityClaimEnum.TakeawayAreaGet)]
    public async Task<IActionResult> GetAll([FromQuery] TakeawayAreaGetAllParams prm,[FromHeader] int OrganizationId)
    {
        return Ok(_res.Success(await _takeawayAreaService.GetAllSummaryAsync(OrganizationId, prm)));
    }

    [HttpGet("{id}")]
    [PolicyAuthorize(PolicyEnum.Management, AuthorityClaimEnum.TakeawayAreaGet)]
    public async Task<IActionResult> Get(int id, [FromHeader] int OrganizationId)
    {
        // The service takes the organization first and the id second here and in GetAll, but the
        // id first in Patch, Update and Delete; both are ints, so swapping them still compiles.
        return Ok(_res.Success(await _takeawayAreaService.GetAsync(OrganizationId, id)));
    }

    [HttpPost]
    [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.TakeawayAreaCreate)]
    public async Task<IActionResult> Add([FromBody] TakeawayAreaCreateDto takeawayArea, [FromHeader] int OrganizationId)
    {
        var result = await _takeawayAreaService.AddAsync(OrganizationId, takeawayArea);
        // Responds 201 Created rather than 200, with the newly created item wrapped by
        // ResponseBuilder.
        return StatusCode(StatusCodes.Status201Created, _res.Success(result));
    }

    [HttpPatch("{id}")]
    [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.TakeawayAreaUpdate)]
    public async Task<IActionResult> Patch(int id, [FromBody] TakeawayAreaPatchDto prm, [FromHeader] int OrganizationId)
    {
        var result = await _takeawayAreaService.PatchAsync(id, OrganizationId, prm);
        // Sends back only a bare success envelope; unlike Update, the value returned by the
        // service is not included in the response.
        return Ok(_res.Success());
    }

    [HttpPut("{id}")]
    [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.TakeawayAreaUpdate)]
    public async Task<IActionResult> Update(int id, [FromBody] TakeawayAreaUpdateDto takeawayArea, [FromHeader] int OrganizationId)
    {
        var result = await _takeawayAreaService.UpdateAsync(id, OrganizationId, takeawayArea);
        return Ok(_res.Success(result));
    }

    [HttpDelete("{id}")]
    [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.None)]
    public async Task<IActionResult> Delete(int id, [FromHeader] int OrganizationId)
    {
        await _takeawayAreaService.DeleteAsync(id, OrganizationId);
        return Ok(_res.Success());
    }
}
