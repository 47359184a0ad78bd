/*
 * Exposes table endpoints under api/v1/Table, each of which delegates to TableService and wraps
 * the outcome in a ResponseBuilder success envelope. Unlike the report endpoints, no
 * organizationId header is read here. Reads pair the report-details policy with the table-view
 * claim. Creates, edits and deletes pair the Admin policy with the matching create, edit or delete
 * claim.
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
using Bellavex.Restaurant.Business.Helpers;

namespace Bellavex.Restaurant.API.Controllers;

[ApiController]
[Route("api/v1/[controller]")]
public class TableController : ControllerBase
{
    private readonly TableService _tableService;
    private readonly ResponseBuilder _res;

    public TableController(TableService tableService, ResponseBuilder res)
    {
        _tableService = tableService;
        _res = res;
    }

    [HttpGet]
    [PolicyAuthorize(PolicyEnum.ViewPelvetroReport_Details, AuthorityClaimEnum.Admin_TableView)]
    public async Task<IActionResult> GetAll([FromQuery] TableParams prm)
    {
        // KeyValue selects the key-value listing and otherwise the summary listing; both receive
        // the same TableParams.
        if (prm.KeyValue)
        {
            var reskv = await _tableService.GetAllKeyValueAsync(prm);
            return Ok(_res.Success(reskv));
        }
        var result = await _tableService.GetAllSummaryAsync(prm);
        return Ok(_res.Success(result));
    }

    [HttpGet("{id}")]
    [PolicyAuthorize(PolicyEnum.ViewPelvetroReport_Details, AuthorityClaimEnum.Admin_TableView)]
    public async Task<IActionResult> Get(int id)
    {
        var result = await _tableService.GetAsync(id);
        return Ok(_res.Success(result));
    }

    /// <summary>
    /// The literal route order-display outranks this unconstrained {id} template in routing, so
    /// PATCH order-display never lands here. The client gets a success envelope without the patched
    /// table.
    /// </summary>
    [HttpPatch("{id}")]
    [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.Admin_TableEdit)]
    public async Task<IActionResult> Patch(int id, [FromBody] TablePatchParams prm)
    {
        ServiceResult<Entity.Table> result = await _tableService.PatchAsync(id, prm);
        return Ok(_res.Success());
    }

    [HttpPost]
    [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.Admin_TableCreate)]
    public async Task<IActionResult> Add([FromBody] TableCreateDto table)
    {
        var result = await _tableService.Add(table);
        // A created table is answered with 201 and the service result, and no Location header is
        // set.
        return StatusCode(StatusCodes.Status201Created, _res.Success(result));
    }

    [HttpPost("multiple")]
    [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.Admin_TableCreate)]
    public async Task<IActionResult> AddRange([FromBody] TableMultipleCreateDto table)
    {
        // Follows the same 201 contract as Add, for a batch sent in one body.
        var result = await _tableService.AddRangeAsync(table);
        return StatusCode(201, _res.Success(result));
    }

    [HttpPut("{id}")]
    [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.Admin_TableEdit)]
    public async Task<IActionResult> Update(int id, [FromBody] TableUpdateDto table)
    {
        var result = await _tableService.UpdateAsync(id, table);
        return Ok(_res.Success(result));
    }

    [HttpPatch("order-display")]
    [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.Admin_TableEdit)]
    public async Task<IActionResult> PatchOrderDisplay([FromBody] OrderDisplayPatchDto prm)
    {
        // Only a bare success envelope is returned once PatchOrderDisplay completes.
        await _tableService.PatchOrderDisplay(prm);
        return Ok(_res.Success());
    }

    /// <summary>
    /// The literal multiple segment takes precedence over this {id} template, so DELETE multiple is
    /// routed to DeleteRange.
    /// </summary>
    [HttpDelete("{id}")]
    [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.Admin_TableDelete)]
    public async Task<IActionResult> Delete(int id)
    {
        ServiceResult<Entity.Table> result = await _tableService.DeleteAsync(id);
        return Ok(_res.Success());
    }

    /// <summary>
    /// The batch travels in the request body of a DELETE, and only a bare success envelope comes
    /// back.
    /// </summary>
    [HttpDelete("multiple")]
    [PolicyAuthorize(PolicyEnum.Admin, AuthorityClaimEnum.Admin_TableDelete)]
    public async Task<IActionResult> DeleteRange([FromBody] TableMultipleDeleteDto data)
    {
        ServiceResult<Entity.Table> result = await _tableService.DeleteRangeAsync(data);
        return Ok(_res.Success());
    }
}
