/*
 * Exposes CRUD endpoints for serving recipes within one organization. Each action forwards the
 * OrganizationId header, the route id and the bound DTOs to ServingRecipeService, and wraps what
 * comes back with ResponseBuilder.Success. Reads require the TeamViewer policy and writes the
 * OrganizationEditor policy, each paired with the NoAuth authority claim, and every action also
 * runs ManageOrganizationFilter.
 */
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.API.Helpers.Authorization;
using Bellavex.Restaurant.Business;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.API.Controllers;

/// <summary>
/// The [controller] token resolves to ServingRecipe, giving the base route api/v1/ServingRecipe.
/// ApiController answers binding failures with 400.
/// </summary>
[ApiController]
[Route("api/v1/[controller]")]
public class ServingRecipeController : ControllerBase
{
    private readonly ServingRecipeService _servingRecipeService;
    private readonly ResponseBuilder _res;

    public ServingRecipeController(ServingRecipeService servingRecipeService, ResponseBuilder res)
    {
        _servingRecipeService = servingRecipeService;
        _res = res;
    }

    [HttpGet]
    [PolicyAuthorize(PolicyEnum.TeamViewer, AuthorityClaimEnum.NoAuth)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> GetAll([FromQuery] ServingRecipeGetAllParams prm, [FromHeader] int OrganizationId)
    {
        // Unlike ServingService, this service takes the organization id before the params object.
        return Ok(
            _res.Success(await _servingRecipeService.GetAllSummaryAsync(OrganizationId, prm))
        );
    }

    [HttpGet("{id}")]
    [PolicyAuthorize(PolicyEnum.TeamViewer, AuthorityClaimEnum.NoAuth)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Get(int id, [FromHeader] int OrganizationId)
    {
        // The organization id comes first in GetAsync and AddAsync but second in PatchAsync,
        // UpdateAsync and DeleteAsync. Both arguments are int, so swapping them still compiles.
        return Ok(
            _res.Success(await _servingRecipeService.GetAsync(OrganizationId, id))
        );
    }

    [HttpPost]
    [PolicyAuthorize(PolicyEnum.OrganizationEditor, AuthorityClaimEnum.NoAuth)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Add([FromBody] ServingRecipeCreateDto servingRecipe, [FromHeader] int OrganizationId)
    {
        // Answers 201 with the created recipe in the envelope and no Location header.
        var recipe = await _servingRecipeService.AddAsync(OrganizationId, servingRecipe);
        return StatusCode(201, _res.Success(recipe));
    }

    [HttpPatch("{id}")]
    [PolicyAuthorize(PolicyEnum.OrganizationEditor, AuthorityClaimEnum.NoAuth)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Patch(int id, [FromBody] ServingRecipePatchDto prm, [FromHeader] int OrganizationId)
    {
        // Returns no payload, whereas Update returns the service's result.
        await _servingRecipeService.PatchAsync(id, OrganizationId, prm);
        return Ok(_res.Success());
    }

    [HttpPut("{id}")]
    [PolicyAuthorize(PolicyEnum.OrganizationEditor, AuthorityClaimEnum.NoAuth)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Update(int id, [FromBody] ServingRecipeUpdateDto servingRecipe, [FromHeader] int OrganizationId)
    {
        return Ok(
            _res.Success(
                await _servingRecipeService.UpdateAsync(id, OrganizationId, servingRecipe)
            )
        );
    }

    [PolicyAuthorize(PolicyEnum.OrganizationEditor, AuthorityClaimEnum.NoAuth)]
    [HttpDelete("{id}")]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Delete(int id, [FromHeader] int OrganizationId)
    {
        // Answers 200 with an empty success envelope once the service delete completes.
        await _servingRecipeService.DeleteAsync(id, OrganizationId);
        return Ok(_res.Success());
    }
}
