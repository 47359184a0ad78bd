/*
 * Exposes table groups over HTTP under api/v1/TableGroup, passing each request straight to
 * TableGroupService and wrapping every result in ResponseBuilder.Success inside an OK or Created
 * response. Reads need no policy here, while each write carries a PolicyAuthorize attribute
 * requiring the Admin policy plus an add, edit or delete claim. The controller keeps no state of
 * its own beyond the two injected dependencies.
 */
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.Business.Common.Dto.Predicate;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity.Enums;
using Microsoft.AspNetCore.Mvc;

namespace Bellavex.Restaurant.API.Controllers;

/// <summary>
/// With ApiController, invalid bound models are rejected with 400 before any action runs.
/// </summary>
[ApiController]
[Route("api/v1/[controller]")]
public class TableGroupController : Controller
{
    private readonly TableGroupService _tableGroupService;
    private readonly ResponseBuilder _res;

    public TableGroupController(TableGroupService tableGroupService, ResponseBuilder res)
    {
        _tableGroupService = tableGroupService;
        _res = res;
    }

    [HttpGet]
    public async Task<IActionResult> GetAll([FromQuery] TableGroupParams prm)
    {
        // One query flag picks between a key-value projection and the summary list; both service
        // calls take the same params object.
        if (prm.KeyValue)
        {
            var reskv = await _tableGroupService.GetAllKeyValueAsync(prm);
            return Ok(_res.Success(reskv));
        }
        var result = await _tableGroupService.GetAllSummaryAsync(prm);
        return Ok(_res.Success(result));
    }

    /// <summary>
    /// Routing ranks the literal order-display segment above the {id} parameter, so PATCH
    /// order-display reaches this action and not Patch.
    /// </summary>
    [HttpPatch("order-display")]
    [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.TableGroupEdit)]
    public async Task<IActionResult> PatchOrderDisplay([FromBody] OrderDisplayPatchDto prm)
    {
        await _tableGroupService.PatchOrderDisplay(prm);
        return Ok(_res.Success());
    }

    [HttpGet("{id}")]
    public async Task<IActionResult> Get(int id)
    {
        var result = await _tableGroupService.GetAsync(id);
        return Ok(_res.Success(result));
    }

    [HttpPatch("{id}")]
    [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.TableGroupEdit)]
    public async Task<IActionResult> Patch(int id, [FromBody] TableGroupPatchParams prm)
    {
        var result = await _tableGroupService.PatchAsync(id, prm);
        return Ok(_res.Success());
    }

    [HttpPost]
    [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.TableGroupAdd)]
    public async Task<IActionResult> Add([FromBody] TableGroupCreateDto tableGroup)
    {
        var result = await _tableGroupService.AddAsync(tableGroup);
        // Returns 201 with the created group in the body but sets no Location header.
        return StatusCode(StatusCodes.Status201Created, _res.Success(result));
    }

    [HttpPut("{id}")]
    [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.TableGroupEdit)]
    public async Task<IActionResult> Update(int id, [FromBody] TableGroupCreateDto tableGroup)
    {
        var result = await _tableGroupService.UpdateAsync(id, tableGroup);
        return Ok(_res.Success(result));
    }

    [HttpDelete("{id}")]
    [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.TableGroupDelete)]
    public async Task<IActionResult> Delete(int id)
    {
        var result = await _tableGroupService.Delete(id);
        return Ok(_res.Success());
    }
}
