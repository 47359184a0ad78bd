/*
 * Provides create, read, update, patch and delete endpoints for materials at api/v1/Material,
 * forwarding each call to MaterialService along with the organizationId request header. Read
 * actions need MenuView and write actions MenuMenage, each checked with the Read claim, so
 * materials use the same permissions as the menu. Results are wrapped by ResponseBuilder. Add
 * answers 201, while Patch and Delete send the success envelope with no data.
 */
using Bellavex.Restaurant.API.Core;
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.API.Controllers
{
    [ApiController]
    [Route("api/v1/[controller]")]
    public class MaterialController : ControllerBase
    {
        private readonly MaterialService _materialService;
        private readonly ResponseBuilder _res;

        public MaterialController(MaterialService materialService, ResponseBuilder res)
        {
            _materialService = materialService;
            _res = res;
        }

        [PolicyAuthorize(PolicyEnum.MenuView, AuthorityClaimEnum.Read)]
        [HttpGet()]
        public async Task<IActionResult> GetAll([FromQuery] MaterialGetAllParams prm, [FromHeader] int organizationId)
        {
            var s = await _materialService.GetAllSummaryAsync(organizationId, prm);
            return Ok(_res.Success<MaterialDto>(s));
        }

        [PolicyAuthorize(PolicyEnum.MenuView, AuthorityClaimEnum.Read)]
        [HttpGet("{id}")]
        public async Task<IActionResult> Get(int id, [FromHeader] int organizationId)
        {
            var s = await _materialService.GetAsync(organizationId,id);
            return Ok(_res.Success<MaterialDto>(s));
        }

        [PolicyAuthorize(PolicyEnum.MenuMenage, AuthorityClaimEnum.Read)]
        [HttpPost()]
        public async Task<IActionResult> Add([FromBody] MaterialCreateDto material, [FromHeader] int organizationId)
        {
            var s = await _materialService.AddAsync(organizationId,material);
            // StatusCode(201, ...) sets no Location header for the created material.
            return StatusCode(201, _res.Success<MaterialDto>(s));
        }

        [PolicyAuthorize(PolicyEnum.MenuMenage, AuthorityClaimEnum.Read)]
        [HttpPatch("{id}")]
        public async Task<IActionResult> Patch(int id, [FromBody] MaterialPatchDto prm, [FromHeader] int organizationId)
        {
            // Patch, Update and Delete pass id before organizationId, whereas Get and Add pass
            // organizationId first. Keep this order when changing the service calls.
            var s = await _materialService.PatchAsync(id,organizationId,prm);
            return Ok(_res.Success());
        }

        [PolicyAuthorize(PolicyEnum.MenuMenage, AuthorityClaimEnum.Read)]
        [HttpPut("{id}")]
        public async Task<IActionResult> Update(int id, [FromBody] MaterialUpdateDto material, [FromHeader] int organizationId)
        {
            var s = await _materialService.UpdateAsync(id,organizationId,material);
            // Update returns the MaterialDto from the service, while Patch answers only with the
            // success envelope.
            return Ok(_res.Success<MaterialDto>(s));
        }

        [PolicyAuthorize(PolicyEnum.MenuMenage, AuthorityClaimEnum.Read)]
        [HttpDelete("{id}")]
        public async Task<IActionResult> Delete(int id, [FromHeader] int organizationId)
        {
            var s = await _materialService.DeleteAsync(id, organizationId);
            return Ok(_res.Success());
        }
    }
}
