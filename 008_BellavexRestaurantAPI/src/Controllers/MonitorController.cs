/*
 * Exposes REST endpoints for monitors under api/v1/Monitor: list, fetch one, create, patch,
 * replace and delete. Each action passes its route, query, body or header values to
 * MonitorService, then wraps the returned Monitor entity through ResponseBuilder.Success, with a
 * type argument choosing a summary or detailed DTO. Each action carries a PolicyAuthorize
 * attribute pairing a policy with an authority claim: reads use the viewer pair, and writes use
 * ManageMonitor with a create, update or delete claim.
 */
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.API.Helpers.Authorization;
using Bellavex.Restaurant.Business;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Business.Services.Params;

namespace Bellavex.Restaurant.API.Controllers;

[ApiController]
[Route("api/v1/[controller]")]
public class MonitorController : ControllerBase
{

    private readonly MonitorService _monitorService;
    private readonly ResponseBuilder _res;
    public MonitorController(MonitorService monitorService, ResponseBuilder res)
    {
        _monitorService = monitorService;
        _res = res;
    }

    [HttpGet]
    [PolicyAuthorize(PolicyEnum.MonitorViewer, AuthorityClaimEnum.MonitorViewer)]
    public async Task<IActionResult> GetAll([FromQuery] MonitorGetAllParams prm)
    {
        var res = await _monitorService.GetAllAsync(prm);
        // The Detail query flag chooses the shape: true maps to MonitorDetailDto, false maps to
        // MonitorDto.
        return prm.Detail ? Ok(_res.Success<Entity.Monitor, MonitorDetailDto>(res)) : Ok(_res.Success<Entity.Monitor, MonitorDto>(res));
    }
    [HttpGet("{id}")]
    [PolicyAuthorize(PolicyEnum.MonitorViewer, AuthorityClaimEnum.MonitorViewer)]
    public async Task<IActionResult> Get(int id, bool summary = false)
    {
        var res = await _monitorService.GetAsync(id, summary);
        // The flag here works the opposite way from GetAll: with no query value, summary is false,
        // so a single monitor comes back as MonitorDetailDto.
        return summary ? Ok(_res.Success<Entity.Monitor, MonitorDto>(res)) : Ok(_res.Success<Entity.Monitor, MonitorDetailDto>(res));
    }

    [HttpPost]
    [ManageOrganizationFilter]
    [PolicyAuthorize(PolicyEnum.ManageMonitor, AuthorityClaimEnum.MonitorCreate)]
    public async Task<IActionResult> Add([FromBody] MonitorCreateDto monitor, [FromHeader] int organizationId)
    {
        // The organization id is bound from a request header, not from the body DTO.
        var res = await _monitorService.AddAsync(monitor, organizationId);
        return StatusCode(201, _res.Success<Entity.Monitor, MonitorDetailDto>(res));
    }

    [HttpPatch("{id}")]
    [PolicyAuthorize(PolicyEnum.ManageMonitor, AuthorityClaimEnum.MonitorUpdate)]
    public async Task<IActionResult> Patch(int id, [FromBody] MonitorPatchParams prm)
    {
        // The service result is discarded, so the response carries only a success envelope; Delete
        // below does the same.
        var _ = await _monitorService.PatchAsync(id, prm);
        return Ok(_res.Success());
    }
    [HttpPut("{id}")]
    [PolicyAuthorize(PolicyEnum.ManageMonitor, AuthorityClaimEnum.MonitorUpdate)]
    public async Task<IActionResult> Update(int id, [FromBody] MonitorUpdateDto monitor)
    {
        var res = await _monitorService.UpdateAsync(id, monitor);
        return Ok(_res.Success<Entity.Monitor, MonitorDetailDto>(res));
    }
    [HttpDelete("{id}")]
    [PolicyAuthorize(PolicyEnum.ManageMonitor, AuthorityClaimEnum.MonitorDelete)]
    public async Task<IActionResult> Delete(int id)
    {
        var _ = await _monitorService.DeleteAsync(id);
        return Ok(_res.Success());
    }
}
