/*
 * Exposes feature records over HTTP under api/v1/Feature, with every action scoped to an
 * organization id read from a request header and guarded by a policy and claim pair plus an
 * organization filter attribute. Each action passes its bound inputs to FeatureService and shapes
 * the reply. Reads, create and put call Success() on the service result. Patch, reorder and delete
 * return 200 with the shared ResponseBuilder envelope and send back nothing from the service.
 * Reads need the ManageFeatures policy, and writes need ManageFeatureCrud with the matching
 * create, update or delete claim.
 */
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.API.Helpers.Authorization;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.API.Controllers
{
    [ApiController]
    [Route("api/v1/[Controller]")]
    public class FeatureController : ControllerBase
    {
        private readonly FeatureService _featureService;
        /// <summary>
        /// Builds the response body only for the actions whose service call gives the client no
        /// data back.
        /// </summary>
        private readonly ResponseBuilder _res;

        public FeatureController(FeatureService featureService, ResponseBuilder res)
        {
            _featureService = featureService;
            _res            = res;
        }

        [HttpGet]
        [PolicyAuthorize(PolicyEnum.ManageFeatures, AuthorityClaimEnum.FeatureRead)]
        [ManageOrganizationFilter]
        public async Task<IActionResult> GetAll([FromQuery] FeatureGetAllParams prm, [FromHeader] int organizationId)
        {
            // Detail is tested before KeyValue, so a query with both Detail=true and KeyValue=true
            // gets the detail listing. With neither flag set, control falls through to the summary
            // listing.
            if (prm.Detail)
            {
                var result = await _featureService.GetAllDetailAsync(prm, organizationId);
                return result.Success();
            }

            if (prm.KeyValue)
            {
                var result = await _featureService.GetAlKeyValueAsync(prm, organizationId);
                return result.Success();
            }

            var sum = await _featureService.GetAllSummaryAsync(prm, organizationId);
            return sum.Success();

        }

        [HttpGet("{id}")]
        [PolicyAuthorize(PolicyEnum.ManageFeatures, AuthorityClaimEnum.FeatureRead)]
        [ManageOrganizationFilter]
        public async Task<IActionResult> Get(int id, [FromQuery] FeatureGetParams prm, [FromHeader] int organizationId)
        {
            // FeatureService takes the route id before the organization id; both are int, so
            // swapping them here would still compile.
            var res = await _featureService.GetAsync(id,organizationId, prm);
            return res.Success();
        }

        [HttpPost]
        [PolicyAuthorize(PolicyEnum.ManageFeatureCrud, AuthorityClaimEnum.FeatureCreate)]
        [ManageOrganizationFilter]
        public async Task<IActionResult> Add([FromBody] Business.Services.Dto.FeatureCreateDto feature,[FromHeader] int organizationId)
        {
            var res = await _featureService.AddAsync(feature, organizationId);
            return res.Success();
        }

        [HttpPut("{id}")]
        [PolicyAuthorize(PolicyEnum.ManageFeatureCrud, AuthorityClaimEnum.FeatureUpdate)]
        [ManageOrganizationFilter]
        public async Task<IActionResult> Update(int id, [FromBody] Business.Services.Dto.FeatureUpdateDto feature, [FromHeader] int organizationId)
        {
            var res = await _featureService.UpdateAsync(id, feature,organizationId);
            return res.Success();
        }

        [HttpPatch("{id}")]
        [PolicyAuthorize(PolicyEnum.ManageFeatureCrud, AuthorityClaimEnum.FeatureUpdate)]
        [ManageOrganizationFilter]
        public async Task<IActionResult> Patch(int id, [FromBody] FeaturePatchParams  prm, [FromHeader] int organizationId)
        {
            await _featureService.PatchAsync(id, prm, organizationId);
            return Ok(_res.Success());
        }

        /// <summary>
        /// In routing, the literal order-display segment outranks the {id} pattern, so PATCH
        /// api/v1/Feature/order-display reaches this action and not Patch.
        /// </summary>
        [HttpPatch("order-display")]
        [PolicyAuthorize(PolicyEnum.ManageFeatureCrud, AuthorityClaimEnum.FeatureUpdate)]
        [ManageOrganizationFilter]
        public async Task<IActionResult> PatchOrderDisplay(
            [FromBody] Business.Common.Dto.Predicate.OrderDisplayPatchDto prm, [FromHeader] int organizationId)
        {
            await _featureService.PatchOrderDisplay(prm, organizationId);
            return Ok(_res.Success());
        }

        [HttpDelete("{id}")]
        [PolicyAuthorize(PolicyEnum.ManageFeatureCrud, AuthorityClaimEnum.FeatureDelete)]
        [ManageOrganizationFilter]
        public async Task<IActionResult> Delete(int id, [FromHeader] int organizationId)
        {
            // The reply is the generic success envelope, with no data from the deleted record.
            await _featureService.DeleteAsync(id, organizationId);
            return Ok(_res.Success());
        }

    }
}
