/*
 * Exposes the HTTP endpoints for servings within one organization. Each action takes the
 * organization id from the OrganizationId request header and passes it, with the route id and the
 * bound query or body, to ServingService. Every action also carries ManageOrganizationFilter and a
 * PolicyAuthorize pairing of a policy with a serving-specific authority claim. Reads use the
 * viewer policy and writes the editor policy. Results are wrapped by ResponseBuilder.Success:
 * creates answer 201, and Patch, PatchOrderDisplay and Delete answer 200 with an empty success
 * envelope.
 */
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.Business;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.API.Helpers.Authorization;
using Bellavex.Restaurant.Business.Common.Dto.Predicate;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Common;

namespace Bellavex.Restaurant.API.Controllers;

/// <summary>
/// With ApiController, failed model binding on the query, header or body gets an automatic 400
/// before the action runs. The [Controller] token resolves to Serving, so the base route is
/// api/v1/Serving.
/// </summary>
[ApiController]
[Route("api/v1/[Controller]")]
public class ServingController : ControllerBase
{
    private readonly ServingService _servingService;
    private readonly ResponseBuilder _res;

    /// <summary>
    /// Both dependencies come from dependency injection. The controller keeps no other state, so
    /// each response depends only on the request arguments and these services.
    /// </summary>
    public ServingController(ServingService servingService, ResponseBuilder res)
    {
        _servingService = servingService;
        _res = res;
    }

    [HttpGet]
    [PolicyAuthorize(PolicyEnum.OrganizationViewer, AuthorityClaimEnum.ServingManagement)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> GetAll([FromQuery] ServingGetAllParams prm, [FromHeader] int OrganizationId)
    {

        // The Detail query flag chooses the shape of the list: true returns the detail projection
        // and false returns the summary. Both calls get the same params and organization id.
        if (prm.Detail)
        {
            return Ok(
                _res.Success(await _servingService.GetAllDetailAsync(prm, OrganizationId))
            );
        }

        return Ok(
            _res.Success(
                    await _servingService.GetAllSummaryAsync(prm, OrganizationId)
                )
        );
    }

    [HttpGet("{id}")]
    [PolicyAuthorize(PolicyEnum.OrganizationViewer, AuthorityClaimEnum.ServingManagement)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Get(int id, [FromQuery] ServingGetParams prm, [FromHeader] int OrganizationId)
    {
        var serving = await _servingService.GetAsync(id, OrganizationId, prm);
        return Ok(
            _res.Success(await _servingService.GetAsync(id, OrganizationId, prm))
        );
    }

    /// <summary>
    /// Only an empty success envelope is returned, so clients do not get the patched serving back,
    /// unlike Update.
    /// </summary>
    [HttpPatch("{id}")]
    [PolicyAuthorize(PolicyEnum.OrganizationEditor, AuthorityClaimEnum.ServingEdit)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Patch(int id, [FromBody] ServingPatchParams prm, [FromHeader] int OrganizationId)
    {
        var serving = await _servingService.PatchAsync(id, prm, OrganizationId);
        return Ok(_res.Success());
    }

    /// <summary>
    /// Answers 201 with the service's result in the envelope, but sets no Location header.
    /// </summary>
    [HttpPost]
    [PolicyAuthorize(PolicyEnum.OrganizationEditor, AuthorityClaimEnum.ServingAdd)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Add([FromBody] ServingCreateDto serving, [FromHeader] int OrganizationId)
    {
        var servingResult = await _servingService.AddAsync(serving, OrganizationId);
        return StatusCode(201, _res.Success(servingResult));
    }

    [HttpPut("{id}")]
    [PolicyAuthorize(PolicyEnum.OrganizationEditor, AuthorityClaimEnum.ServingEdit)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Update(int id, [FromBody] ServingUpdateDto serving, [FromHeader] int OrganizationId)
    {
        var servingResult = await _servingService.UpdateAsync(id, serving, OrganizationId);
        return Ok(_res.Success(servingResult));
    }

    /// <summary>
    /// The literal order-display segment outranks the {id} parameter of Patch in route matching, so
    /// PATCH api/v1/Serving/order-display reaches this action instead of being bound as an id.
    /// </summary>
    [HttpPatch("order-display")]
    [PolicyAuthorize(PolicyEnum.OrganizationEditor, AuthorityClaimEnum.ServingEdit)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> PatchOrderDisplay([FromBody] OrderDisplayPatchDto prm, [FromHeader] int OrganizationId)
    {
        await _servingService.PatchOrderDisplay(prm, OrganizationId);
        return Ok(_res.Success());
    }

    /// <summary>
    /// Answers 200 with an empty success envelope rather than 204 once the service delete
    /// completes.
    /// </summary>
    [HttpDelete("{id}")]
    [PolicyAuthorize(PolicyEnum.OrganizationEditor, AuthorityClaimEnum.ServingDelete)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Delete(int id, [FromHeader] int OrganizationId)
    {
        await _servingService.DeleteAsync(id, OrganizationId);
        return Ok(_res.Success());
    }
}
