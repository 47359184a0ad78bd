/*
 * Exposes CRUD endpoints for serving recipe items within one organization, following the same
 * pattern as the serving recipe endpoints. Each action hands the OrganizationId header, the route
 * id and the bound DTO to ServingRecipeItemService, and returns the outcome through
 * ResponseBuilder.Success. GET actions require TeamViewer, and POST, PATCH, PUT and DELETE require
 * OrganizationEditor, all with the NoAuth claim and ManageOrganizationFilter.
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
/// The [controller] token resolves to ServingRecipeItem, so the routes sit under
/// api/v1/ServingRecipeItem. ApiController rejects requests whose query, header or body fail
/// binding with 400.
/// </summary>
[ApiController]
[Route("api/v1/[controller]")]
public class ServingRecipeItemController : ControllerBase
{
    private readonly ServingRecipeItemService _servingRecipeItemService;
    private readonly ResponseBuilder _res;

    public ServingRecipeItemController(ServingRecipeItemService servingRecipeItemService, ResponseBuilder res)
    {
        _servingRecipeItemService = servingRecipeItemService;
        _res = res;
    }

    [HttpGet]
    [PolicyAuthorize(PolicyEnum.TeamViewer, AuthorityClaimEnum.NoAuth)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> GetAll([FromQuery] ServingRecipeItemGetAllParams prm, [FromHeader] int OrganizationId)
    {
        // The organization id is passed before the filter params, which is the opposite order to
        // ServingService.GetAllSummaryAsync.
        return Ok(
            _res.Success(await _servingRecipeItemService.GetAllSummaryAsync(OrganizationId, prm))
        );
    }

    [HttpGet("{id}")]
    [PolicyAuthorize(PolicyEnum.TeamViewer, AuthorityClaimEnum.NoAuth)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Get(int id, [FromHeader] int OrganizationId)
    {
        // The argument order is organization id, then item id, as in AddAsync. PatchAsync,
        // UpdateAsync and DeleteAsync take the item id first. Both are int, so a swap compiles
        // silently.
        return Ok(
            _res.Success(await _servingRecipeItemService.GetAsync(OrganizationId, id))
        );
    }

    [HttpPost]
    [PolicyAuthorize(PolicyEnum.OrganizationEditor, AuthorityClaimEnum.NoAuth)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Add([FromBody] ServingRecipeItemCreateDto servingRecipeItem, [FromHeader] int OrganizationId)
    {
        // Answers 201 with the created item in the envelope and sets no Location header.
        var recipe = await _servingRecipeItemService.AddAsync(OrganizationId, servingRecipeItem);
        return StatusCode(201, _res.Success(recipe));
    }

    [HttpPatch("{id}")]
    [PolicyAuthorize(PolicyEnum.OrganizationEditor, AuthorityClaimEnum.NoAuth)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Patch(int id, [FromBody] ServingRecipeItemPatchDto prm, [FromHeader] int OrganizationId)
    {
        // Only a success envelope comes back, so clients must call Get to see the patched item.
        await _servingRecipeItemService.PatchAsync(id, OrganizationId, prm);
        return Ok(_res.Success());
    }

    [HttpPut("{id}")]
    [PolicyAuthorize(PolicyEnum.OrganizationEditor, AuthorityClaimEnum.NoAuth)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Update(int id, [FromBody] ServingRecipeItemUpdateDto servingRecipeItem, [FromHeader] int OrganizationId)
    {
        // Unlike Patch, the service's update result is returned in the envelope.
        return Ok(
            _res.Success(
                await _servingRecipeItemService.UpdateAsync(id, OrganizationId, servingRecipeItem)
            )
        );
    }

    [PolicyAuthorize(PolicyEnum.OrganizationEditor, AuthorityClaimEnum.NoAuth)]
    [HttpDelete("{id}")]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Delete(int id, [FromHeader] int OrganizationId)
    {
        // Answers 200 with an empty success envelope after the service delete completes.
        await _servingRecipeItemService.DeleteAsync(id, OrganizationId);
        return Ok(_res.Success());
    }
}
