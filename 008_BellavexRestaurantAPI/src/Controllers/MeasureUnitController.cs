using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.API.Controllers;

/// <summary>
/// Unlike the menu controllers, this one takes no organization header on reads or writes and has no
/// ManageOrganizationFilter, so any organization scoping happens outside these actions.
/// </summary>
[ApiController]
[Route("api/v1/[Controller]")]
public class MeasureUnitController : Controller
{
    private readonly MeasureUnitService _measureUnitService;
    private readonly ResponseBuilder _res;
    public MeasureUnitController(MeasureUnitService measureUnitService, ResponseBuilder res) {
        _measureUnitService = measureUnitService;
        _res = res;
    }

    /// <summary>
    /// Get all measurement units with a specific organization
    /// </summary>
    /// <param name="prm">Parameters for advanced filtering and GetAll</param>
    [HttpGet]
    [PolicyAuthorize(PolicyEnum.AllOrganization, AuthorityClaimEnum.MeasureUnitRead)]
    public async Task<IActionResult> GetAll([FromQuery] MeasureUnitGetAllParams prm) {
        // KeyValue takes precedence: when it is set, any other filter options only shape the
        // key-value list and the detailed listing is never built.
        if(prm.KeyValue) {
            var measureUnits = await _measureUnitService.GetAllKeyValueAsync(prm);
            return Ok(_res.Success(measureUnits));            
        }
        
        // Without KeyValue the full detail projection is returned, so this is the heavier of the
        // two reads.
        var measureUnitsDetails = await _measureUnitService.GetAllDetailAsync(prm);
        return Ok(_res.Success(measureUnitsDetails));
    }

    /// <summary>
    /// Get a specific measurement unit with a specific organization
    /// </summary>
    /// <param name="id">Measurement unit ID</param>
    /// <param name="prm">Parameters for advanced filtering and GetAll</param>
    [HttpGet("{id}")]
    [PolicyAuthorize(PolicyEnum.AllOrganization, AuthorityClaimEnum.MeasureUnitRead)]
    public async Task<IActionResult> Get(int id, [FromQuery] MeasureUnitGetParams prm) {
        var measureUnit = await _measureUnitService.GetAsync(id, prm);        
        return Ok(_res.Success(measureUnit));
    }


    /// <summary>
    /// Manage partial updates.
    /// </summary>
    /// <param name="id">Measurement unit ID</param>
    /// <param name="prm">Parameter for partially changeable values set</param>
    [HttpPatch("{id}")]
    [PolicyAuthorize(PolicyEnum.OrganizationAdmin, AuthorityClaimEnum.MeasureUnitUpdate)]
    public async Task<IActionResult> Patch(int id, [FromBody] MeasureUnitPatchParams prm) 
    {
        // The service result is discarded and the client receives an empty success body, unlike
        // PUT, which returns the updated unit.
        var response = await _measureUnitService.PatchAsync(id, prm);
        return Ok(_res.Success());
    }

    /// <summary>
    /// Add new measurement unit with a specific organization
    /// </summary>
    /// <param name="measureUnit">New measurement unit information</param>
    [HttpPost]
    [PolicyAuthorize(PolicyEnum.OrganizationAdmin, AuthorityClaimEnum.MeasureUnitCreate)]
    public async Task<IActionResult> Add([FromBody] MeasureUnitCreateDto measureUnit) {
        var addedMeasureUnit = await _measureUnitService.AddAsync(measureUnit);

        // Creation answers with 201 and the created unit in the body, built through the same
        // envelope as every other response here.
        return StatusCode(StatusCodes.Status201Created, _res.Success(addedMeasureUnit));
    }

    /// <summary>
    /// Update an existing measurement unit with a specific organization
    /// </summary>
    /// <param name="id">Measurement unit ID</param>
    /// <param name="measureUnit">The information of the measurement unit to be updated after the change</param>
    [HttpPut("{id}")]
    [PolicyAuthorize(PolicyEnum.OrganizationAdmin, AuthorityClaimEnum.MeasureUnitUpdate)]
    public async Task<IActionResult> Update(int id, [FromBody] MeasureUnitUpdateDto measureUnit) {
        var updatedMeasureUnit = await _measureUnitService.UpdateAsync(id, measureUnit);
        return Ok(_res.Success(updatedMeasureUnit));
    }

    /// <summary>
    /// Delete an existing measurement unit with a specific organization
    /// </summary>
    /// <param name="id">Measurement unit ID</param>
    /// <param name="organizationId">Organization ID</param>
    [HttpDelete("{id}")]
    [PolicyAuthorize(PolicyEnum.OrganizationAdmin, AuthorityClaimEnum.MeasureUnitDelete)]
    public async Task<IActionResult> Delete(int id, [FromHeader] int organizationId)
    {
        // Only the id reaches the service; the organization header is bound but not passed on from
        // this action.
        await _measureUnitService.DeleteAsync(id);
        return Ok(_res.Success());
    }
}
