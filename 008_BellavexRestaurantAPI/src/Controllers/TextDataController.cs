/*
 * Serves text data through endpoints under api/v1/TextData that look records up by key, list them,
 * fetch one, and create or update them, with every call delegated to TextDataService. Each service
 * call returns an object whose own Success() builds the IActionResult, so no action here calls
 * ResponseBuilder. Reads require the Administration policy, and the two writes require Management
 * and also pass through ManageOrganizationFilter.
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
[Route("api/v1/[controller]")]
public class TextDataController : ControllerBase
{
    private readonly TextDataService _textDataService;
    private readonly ResponseBuilder _res;

    public TextDataController(TextDataService textDataService, ResponseBuilder res)
    {
        _textDataService = textDataService;
        _res = res;
    }

    [HttpGet()]
    [PolicyAuthorize(PolicyEnum.Administration, AuthorityClaimEnum.None)]
    public async Task<IActionResult> GetAllByKey([FromQuery] TextDataParams prm)
    {
        var result = await _textDataService.GetSummaryByKeyAsync(prm);
        // This lookup reads no organization header; its only input is the query-bound
        // TextDataParams.
        return result.Success();
    }

    [HttpGet("all")]
    [PolicyAuthorize(PolicyEnum.Administration, AuthorityClaimEnum.None)]
    public async Task<IActionResult> GetAll(bool? details, bool? deleted,[FromHeader]int organizationId)
    {
        // Only an explicit details=true takes the detailed path. False or a missing value falls
        // through to the summary list, which ignores both deleted and the organization header; for
        // example, a request with only ?deleted=true still returns the summary.
        if (details == true)
        {
            var result = await _textDataService.GetAllAsync(organizationId, deleted);
            return result.Success();
        }
        else
        {
            var result = await _textDataService.GetAllSummaryAsync();
            return result.Success();
        }
    }
    [HttpGet("{id}")]
    [PolicyAuthorize(PolicyEnum.Administration, AuthorityClaimEnum.None)]
    public async Task<IActionResult> Get(int id, [FromHeader] int organizationId)
    {
        // Here the id is passed before the organization, the reverse of the order the other
        // controllers use in their GetAsync calls.
        var result = await _textDataService.GetAsync(id, organizationId);
        return result.Success();
    }

    [HttpPost()]
    [PolicyAuthorize(PolicyEnum.Management, AuthorityClaimEnum.None)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Add([FromBody] TextDataCreateDto dto, [FromHeader] int organizationId)
    {
        var result = await _textDataService.AddAsync(dto, organizationId);
        return result.Success();
    }

    [HttpPut("{id}")]
    [PolicyAuthorize(PolicyEnum.Management, AuthorityClaimEnum.None)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Update(int id, [FromBody] TextDataUpdateDto dto, [FromHeader] int organizationId)
    {
        var result = await _textDataService.UpdateAsync(id, dto, organizationId);
        return result.Success();
    }
}
