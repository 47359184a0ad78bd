/*
 * Exposes CRUD endpoints for serving types under api/v1/ServingType. Each action is a thin
 * pass-through to ServingTypeService. It adds the organization id, which is bound from the
 * request's organizationId header, and wraps the service result with Success(). Every action is
 * gated by a PolicyAuthorize policy/claim pair and by ManageOrganizationFilter. The controller
 * holds no state beyond its injected dependencies, so the actions are independent and can be
 * called in any order.
 */
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.API.Helpers.Authorization;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.API.Controllers;

[ApiController]
[Route("api/v1/[Controller]")]
public class ServingTypeController : ControllerBase

{
    private readonly ServingTypeService _servingTypeService;
    private readonly ResponseBuilder _res;

    public ServingTypeController(ServingTypeService servingTypeService, ResponseBuilder res)
    {
        _servingTypeService = servingTypeService;
        _res = res;
    }


    /// <summary>
    /// One route returns two shapes: a request with KeyValue true, e.g. ?KeyValue=true, gets the
    /// key-value list, and any other request falls through to the detail list.
    /// </summary>
    [HttpGet]
    [PolicyAuthorize(PolicyEnum.ServingTypeGet, AuthorityClaimEnum.ServingTypes_View)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> GetAll([FromQuery] ServingTypeGetAllParams prm, [FromHeader] int organizationId)
    {
        if (prm.KeyValue)
        {
            var x = await _servingTypeService.GetAllKeyValueAsync(prm, organizationId);
            return x.Success();
        }

        {
            var x = await _servingTypeService.GetAllDetailAsync(prm, organizationId);
            return x.Success();
        }
    }


    [HttpGet("{id}")]
    [PolicyAuthorize(PolicyEnum.ServingTypeGet, AuthorityClaimEnum.ServingTypes_View)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Get(int id, [FromQuery] ServingTypeGetParams prm, [FromHeader] int organizationId)
    {
        // The service takes organizationId before the query params, which is a different order
        // from the action's own parameters.
        var x = await _servingTypeService.GetAsync(id, organizationId, prm);
        return x.Success();
    }

    /// <summary>
    /// Writes use PolicyEnum.General with a per-action claim (Add, Update or Delete), while both
    /// reads use the ServingTypeGet policy with the View claim.
    /// </summary>
    [HttpPost]
    [PolicyAuthorize(PolicyEnum.General, AuthorityClaimEnum.ServingTypes_Add)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Add([FromBody] ServingTypeCreateDto servingType, [FromHeader] int organizationId)
    {
        var x = await _servingTypeService.AddAsync(servingType, organizationId, false);
        return x.Success();
    }


    [HttpPut("{id}")]
    [PolicyAuthorize(PolicyEnum.General, AuthorityClaimEnum.ServingTypes_Update)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Update(int id, [FromBody] ServingTypeUpdateDto servingType,
        [FromHeader] int organizationId)
    {
        var x = await _servingTypeService.UpdateAsync(id, servingType, organizationId);
        return x.Success();
    }


    /// <summary>
    /// Patch shares both the ServingTypes_Update claim and the id route with Update but uses a
    /// different verb and body: PUT takes ServingTypeUpdateDto and PATCH takes
    /// ServingTypePatchParams.
    /// </summary>
    [HttpPatch("{id}")]
    [PolicyAuthorize(PolicyEnum.General, AuthorityClaimEnum.ServingTypes_Update)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Patch(int id, [FromBody] ServingTypePatchParams prm,
        [FromHeader] int organizationId)
    {
        var x = await _servingTypeService.PatchAsync(id, prm, organizationId);
        return x.Success();
    }


    [HttpDelete("{id}")]
    [PolicyAuthorize(PolicyEnum.General, AuthorityClaimEnum.ServingTypes_Delete)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Delete(int id, [FromHeader] int organizationId)
    {
        var x = await _servingTypeService.DeleteAsync(id, organizationId);
        return x.Success();
    }
}
