/*
 * Provides HTTP endpoints to list, read, create, patch, replace and delete tax definitions, each
 * limited to the organization named in the OrganizationId request header. Every action is gated by
 * PolicyAuthorize, hands the route id, header value and bound query or body object to
 * TaxDefinitionService, and wraps the outcome in the shared ResponseBuilder envelope. Reading
 * needs the Management policy, and changing or deleting needs Admin.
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
/// Paths start at api/v1/TaxDefinition through the [controller] token, and [ApiController] makes
/// invalid bound models return 400 before an action runs.
/// </summary>
[ApiController]
[Route("api/v1/[controller]")]
public class TaxDefinitionController : ControllerBase
{
    private readonly TaxDefinitionService _taxDefinitionService;
    private readonly ResponseBuilder _res;

    public TaxDefinitionController(TaxDefinitionService taxDefinitionService, ResponseBuilder res)
    {
        _taxDefinitionService = taxDefinitionService;
        _res = res;

    }

    [HttpGet]
    [PolicyAuthorize(PolicyEnum.Management, AuthorityClaimEnum.TaxGet)]
    public async Task<IActionResult> GetAll([FromQuery] TaxDefinitionGetAllParams prm,[FromHeader] int OrganizationId)
    {
        return Ok(_res.Success(await _taxDefinitionService.GetAllSummaryAsync(OrganizationId, prm)));
    }

    [HttpGet("{id}")]
    [PolicyAuthorize(PolicyEnum.Management, AuthorityClaimEnum.TaxGet)]
    public async Task<IActionResult> Get(int id, [FromHeader] int OrganizationId)
    {
        // Here the organization is passed before the id, as in GetAll, while Patch, Update and
        // Delete pass the id first; both are ints, so a swap compiles silently.
        return Ok(_res.Success(await _taxDefinitionService.GetAsync(OrganizationId, id)));
    }

    [HttpPost]
    [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.TaxCreate)]
    public async Task<IActionResult> Add([FromBody] TaxDefinitionCreateDto taxDefinition, [FromHeader] int OrganizationId)
    {
        var result = await _taxDefinitionService.AddAsync(OrganizationId, taxDefinition);
        // Returns 201 Created with the created tax definition inside the ResponseBuilder success
        // wrapper.
        return StatusCode(StatusCodes.Status201Created, _res.Success(result));
    }

    [HttpPatch("{id}")]
    [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.TaxUpdate)]
    public async Task<IActionResult> Patch(int id, [FromBody] TaxDefinitionPatchDto prm, [FromHeader] int OrganizationId)
    {
        var result = await _taxDefinitionService.PatchAsync(id, OrganizationId, prm);
        // Only an empty success envelope goes back to the caller; the service's return value is
        // not passed on, unlike Update.
        return Ok(_res.Success());
    }

    [HttpPut("{id}")]
    [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.TaxUpdate)]
    public async Task<IActionResult> Update(int id, [FromBody] TaxDefinitionUpdateDto taxDefinition, [FromHeader] int OrganizationId)
    {
        var result = await _taxDefinitionService.UpdateAsync(id, OrganizationId, taxDefinition);
        return Ok(_res.Success(result));
    }

    [HttpDelete("{id}")]
    [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.None)]
    public async Task<IActionResult> Delete(int id, [FromHeader] int OrganizationId)
    {
        await _taxDefinitionService.DeleteAsync(id, OrganizationId);
        return Ok(_res.Success());
    }
}
