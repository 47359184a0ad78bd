/*
 * Exposes HTTP endpoints to list, fetch, create, patch, replace, delete and reorder feature
 * groups, handing each request to FeatureGroupService along with an organization id read from the
 * request header. Reading and writing actions are marked with different policy and claim pairs,
 * and every action also carries ManageOrganizationFilter. When the service returns a value, the
 * action replies with Success() called on that result. When it returns nothing, the action wraps
 * the injected ResponseBuilder's Success() in Ok.
 */
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.API.Helpers.Authorization;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.API.Controllers
{
    /// <summary>
    /// The [Controller] token is replaced with the class name minus its Controller suffix, giving
    /// the base path api/v1/FeatureGroup.
    /// </summary>
    [ApiController]
    [Route("api/v1/[Controller]")]
    public class FeatureGroupController : ControllerBase
    {
        private readonly FeatureGroupService _featureGroupService;
        /// <summary>
        /// Used only by actions whose service call yields no result object.
        /// </summary>
        private readonly ResponseBuilder     _res;

        public FeatureGroupController(FeatureGroupService featureGroupService, ResponseBuilder res)
        {
            _featureGroupService = featureGroupService;
            _res                 = res;
        }

        [HttpGet]
        [PolicyAuthorize(PolicyEnum.ManageFeatures, AuthorityClaimEnum.FeatureGroupRead)]
        [ManageOrganizationFilter]
        public async Task<IActionResult> GetAll([FromQuery] FeatureGroupGetAllParams prm, [FromHeader] int organizationId)
        {
            // The flags are checked in order, so KeyValue wins over Detail. A request with both
            // set true gets the key-value list, and one with neither set falls through to the
            // summary list.
            if (prm.KeyValue)
            {
                var res1 = await _featureGroupService.GetAllKeyValueAsync(prm, organizationId);
                return res1.Success();
            }

            if (prm.Detail)
            {
                var res2 = await _featureGroupService.GetAllDetailAsync(prm, organizationId);
                return res2.Success();
            }
            
            var res3 = await _featureGroupService.GetAllSummaryAsync(prm, organizationId);            
            return res3.Success();
        }

        [HttpGet("{id}")]
        [PolicyAuthorize(PolicyEnum.ManageFeatures, AuthorityClaimEnum.FeatureGroupRead)]
        [ManageOrganizationFilter]
        public async Task<IActionResult> Get(int id, [FromQuery] FeatureGroupGetParams prm, [FromHeader] int organizationId)
        {
            // Only the id and the organization header reach the service.
            var res = await _featureGroupService.GetAsync(id,organizationId);
            return res.Success();
        }

        [HttpPost]
        [PolicyAuthorize(PolicyEnum.ManageFeatureCrud, AuthorityClaimEnum.FeatureGroupCreate)]
        [ManageOrganizationFilter]
        public async Task<IActionResult> Add([FromBody] FeatureGroupCreateDto featureGroup, [FromHeader] int organizationId)
        {
            var res = await _featureGroupService.AddAsync(featureGroup, organizationId);
            return res.Success();
        }

        [HttpPatch("{id}")]
        [PolicyAuthorize(PolicyEnum.ManageFeatureCrud, AuthorityClaimEnum.FeatureGroupUpdate)]
        [ManageOrganizationFilter]
        public async Task<IActionResult> Patch(int id, [FromBody] FeatureGroupPatchParams prm, [FromHeader] int organizationId)
        {
            // PatchAsync returns no result here, so the reply comes from the injected
            // ResponseBuilder rather than from a service result.
            await _featureGroupService.PatchAsync(id, prm, organizationId);
            return Ok(_res.Success());
        }

        [HttpPut("{id}")]
        [PolicyAuthorize(PolicyEnum.ManageFeatureCrud, AuthorityClaimEnum.FeatureGroupUpdate)]
        [ManageOrganizationFilter]
        public async Task<IActionResult> Update(int id, [FromBody] FeatureGroupUpdateDto featureGroup, [FromHeader] int organizationId)
        {
            // Unlike Patch, the full update returns a result, and that result is sent back through
            // its own Success().
            var res = await _featureGroupService.UpdateAsync(id, featureGroup, organizationId);
            return res.Success();
        }

        [HttpDelete("{id}")]
        [PolicyAuthorize(PolicyEnum.ManageFeatureCrud, AuthorityClaimEnum.FeatureGroupDelete)]
        [ManageOrganizationFilter]
        public async Task<IActionResult> Delete(int id, [FromHeader] int organizationId)
        {
            // Deletion also yields no result, so it gets the same ResponseBuilder reply as Patch.
            await _featureGroupService.DeleteAsync(id, organizationId);
            return Ok(_res.Success());
        }

        /// <summary>
        /// ASP.NET Core routing ranks the literal order-display segment above the {id} parameter,
        /// so a PATCH to this path reaches this action rather than Patch.
        /// </summary>
        [HttpPatch("order-display")]
        [PolicyAuthorize(PolicyEnum.ManageFeatureCrud, AuthorityClaimEnum.FeatureGroupUpdate)]
        [ManageOrganizationFilter]
        public async Task<IActionResult> PatchOrderDisplay(
            [FromBody] Business.Common.Dto.Predicate.OrderDisplayPatchDto prm, [FromHeader] int organizationId)
        {
            await _featureGroupService.PatchOrderDisplay(prm);
            return Ok(_res.Success());
        }

    }
}
