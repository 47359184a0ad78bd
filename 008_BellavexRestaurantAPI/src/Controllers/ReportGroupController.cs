/*
 * Exposes CRUD HTTP endpoints for report groups under api/v1/ReportGroup. Each action takes the
 * organization id from a request header and passes it, with any route id or body, to
 * ReportGroupService. Results are wrapped by ResponseBuilder.Success. Read actions are marked with
 * the Definitions policy and write actions with ReportGroupEdit, so reading and editing can be
 * granted separately.
 */
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.API.Controllers
{
    [ApiController]
    [Route("api/v1/[controller]")]
    public class ReportGroupController : ControllerBase
    {
        private readonly ReportGroupService _reportGroupService;
        private readonly ResponseBuilder _res;
            
        public ReportGroupController(ReportGroupService reportGroupService, ResponseBuilder res)
        {
            _reportGroupService = reportGroupService;
            _res = res;
        }

        [HttpGet]
        [PolicyAuthorize(PolicyEnum.Definitions)]
        public async Task<IActionResult> GetAll([FromQuery] ReportGroupGetAllParams prm, [FromHeader] int organizationId)
        {
            // Query-string values bind into ReportGroupGetAllParams, and the service receives them
            // together with the header organization id.
            var s = await _reportGroupService.GetAllSummaryAsync(prm, organizationId);
            return Ok(_res.Success(s));
        }

        [HttpGet("{id}")]
        [PolicyAuthorize(PolicyEnum.Definitions)]
        public async Task<IActionResult> Get(int id, [FromHeader] int organizationId)
        {
            // GetAsync takes organizationId before id, while Update, Patch and Delete pass id
            // first, so check the argument order when editing these calls.
            var s = await _reportGroupService.GetAsync(organizationId, id);
            return Ok(_res.Success(s));
        }

        [HttpPost]
        [PolicyAuthorize(PolicyEnum.ReportGroupEdit)]
        public async Task<IActionResult> Add([FromBody] ReportGroupCreateDto reportGroup, [FromHeader] int organizationId)
        {
            var s = await _reportGroupService.AddAsync(organizationId, reportGroup);
            // Returns 201 with the created item in the response body, but sets no Location header.
            return StatusCode(StatusCodes.Status201Created, _res.Success(s));
        }

        [HttpPut("{id}")]
        [PolicyAuthorize(PolicyEnum.ReportGroupEdit)]
        public async Task<IActionResult> Update(int id, [FromBody] ReportGroupUpdateDto reportGroup, [FromHeader] int organizationId)
        {
            // The route id and the header organization id both go to the service alongside the
            // full update DTO.
            var s = await _reportGroupService.UpdateAsync(id, organizationId, reportGroup);
            return Ok(_res.Success(s));
        }

        [HttpPatch("{id}")]
        [PolicyAuthorize(PolicyEnum.ReportGroupEdit)]
        public async Task<IActionResult> Patch(int id, [FromBody] ReportGroupPatchDto prm, [FromHeader] int organizationId)
        {
            await _reportGroupService.PatchAsync(id, organizationId, prm);
            // The service result is not returned, so Success is called with no payload.
            return Ok(_res.Success());
        }

        [HttpDelete("{id}")]
        [PolicyAuthorize(PolicyEnum.ReportGroupEdit)]
        public async Task<IActionResult> Delete(int id, [FromHeader] int organizationId)
        {
            await _reportGroupService.DeleteAsync(id, organizationId);
            return Ok(_res.Success());
        }
    }
}
