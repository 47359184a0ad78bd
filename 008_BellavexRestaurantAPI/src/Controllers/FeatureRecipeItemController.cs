/*
 * Exposes create, read, update, patch and delete endpoints for feature serving recipe items under
 * api/v1/FeatureRecipeItem, forwarding each request to FeatureServingRecipeItemService together
 * with the OrganizationId request header. Each service result is wrapped by ResponseBuilder before
 * it is returned. Read actions require the MenuView policy and write actions the MenuMenage
 * policy, each checked with the Read claim by PolicyAuthorize before the action runs. Add answers
 * 201 with the created dto. Patch and Delete return only the success envelope.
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
    /// <summary>
    /// The [controller] token resolves to FeatureRecipeItem, so the URL follows the class name, not
    /// the service name.
    /// </summary>
    [ApiController]
    [Route("api/v1/[controller]")]
    public class FeatureRecipeItemController : ControllerBase
    {
        private readonly FeatureServingRecipeItemService _featureServingRecipeItemService;
        private readonly ResponseBuilder _res;

        public FeatureRecipeItemController(FeatureServingRecipeItemService featureServingRecipeItemService, ResponseBuilder res)
        {
            _featureServingRecipeItemService = featureServingRecipeItemService;
            _res = res;
        }

        [PolicyAuthorize(PolicyEnum.MenuView, AuthorityClaimEnum.Read)]
        [HttpGet()]
        public async Task<IActionResult> GetAll([FromQuery] FeatureServingRecipeItemGetAllParams prm, [FromHeader] int OrganizationId)
        {
            // OrganizationId is bound from the request header of that name on every action here,
            // never from the route or the body.
            var s = await _featureServingRecipeItemService.GetAllSummaryAsync(OrganizationId, prm);
            return Ok(_res.Success<FeatureServingRecipeItemDto>(s));
        }

        [PolicyAuthorize(PolicyEnum.MenuView, AuthorityClaimEnum.Read)]
        [HttpGet("{id}")]
        public async Task<IActionResult> Get(int id, [FromHeader] int OrganizationId)
        {
            var s = await _featureServingRecipeItemService.GetAsync(OrganizationId, id);
            return Ok(_res.Success<FeatureServingRecipeItemDto>(s));
        }

        [PolicyAuthorize(PolicyEnum.MenuMenage, AuthorityClaimEnum.Read)]
        [HttpPost()]
        public async Task<IActionResult> Add([FromBody] FeatureServingRecipeItemCreateDto featureServingRecipeItem, [FromHeader] int OrganizationId)
        {
            var s = await _featureServingRecipeItemService.AddAsync(OrganizationId, featureServingRecipeItem);
            // This uses StatusCode(201, ...) instead of CreatedAtAction, so the response carries
            // no Location header for the new item.
            return StatusCode(201, _res.Success<FeatureServingRecipeItemDto>(s));
        }

        [PolicyAuthorize(PolicyEnum.MenuMenage, AuthorityClaimEnum.Read)]
        [HttpPatch("{id}")]
        public async Task<IActionResult> Patch(int id, [FromBody] FeatureServingRecipeItemPatchDto prm, [FromHeader] int OrganizationId)
        {
            // Patch, Update and Delete pass id before OrganizationId, while GetAll, Get and Add
            // pass OrganizationId first. Keep that order when editing these calls.
            var s = await _featureServingRecipeItemService.PatchAsync(id, OrganizationId, prm);
            return Ok(_res.Success());
        }

        [PolicyAuthorize(PolicyEnum.MenuMenage, AuthorityClaimEnum.Read)]
        [HttpPut("{id}")]
        public async Task<IActionResult> Update(int id, [FromBody] FeatureServingRecipeItemUpdateDto featureServingRecipeItem, [FromHeader] int OrganizationId)
        {
            var s = await _featureServingRecipeItemService.UpdateAsync(id, OrganizationId, featureServingRecipeItem);
            // Update sends the service's dto back to the caller, unlike Patch, which answers with
            // the bare success envelope.
            return Ok(_res.Success<FeatureServingRecipeItemDto>(s));
        }

        [PolicyAuthorize(PolicyEnum.MenuMenage, AuthorityClaimEnum.Read)]
        [HttpDelete("{id}")]
        public async Task<IActionResult> Delete(int id, [FromHeader] int OrganizationId)
        {
            var s = await _featureServingRecipeItemService.DeleteAsync(id, OrganizationId);
            return Ok(_res.Success());
        }
    }
}
