/*
 * Exposes feature serving recipes under api/v1/FeatureRecipe and hands each request, with its
 * organization id taken from a header, to FeatureServingRecipeService. Unlike the feature
 * endpoints, every action here wraps its reply itself through Ok or StatusCode with
 * ResponseBuilder. Get, list, create and put pass the service result into _res.Success. Patch and
 * delete take a service result but send back the empty success envelope. Reads require the
 * ManageFeatureRecipeAndPlanning policy with the Read claim, and writes reuse the
 * ManageFeatureCrud policy with the feature create, update and delete claims.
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
    [ApiController]
    [Route("api/v1/[controller]")]
    public class FeatureRecipeController : ControllerBase
    {
        private readonly FeatureServingRecipeService _featureServingRecipeService;
        private readonly ResponseBuilder _res;

        public FeatureRecipeController(FeatureServingRecipeService featureServingRecipeService, ResponseBuilder res)
        {
            _featureServingRecipeService = featureServingRecipeService;
            _res = res;
        }

        /// <summary>
        /// اطلاعات برنامه پخت
        /// </summary>
        [HttpGet]
        [PolicyAuthorize(PolicyEnum.ManageFeatureRecipeAndPlanning,AuthorityClaimEnum.Read)]
        [ManageOrganizationFilter]
        public async Task<IActionResult> GetAll([FromQuery] FeatureServingRecipeGetAllParams prm, [FromHeader] int OrganizationId)
        {
            // The list call takes the organization id first and the query parameters second.
            var res = await _featureServingRecipeService.GetAllSummaryAsync(OrganizationId, prm);
            return Ok(_res.Success(res));
        }

        [HttpGet("{id}")]
        [PolicyAuthorize(PolicyEnum.ManageFeatureRecipeAndPlanning, AuthorityClaimEnum.Read)]
        [ManageOrganizationFilter]
        public async Task<IActionResult> Get(int id, [FromHeader] int OrganizationId)
        {
            // GetAsync takes the organization id before the record id, the reverse of PatchAsync,
            // UpdateAsync and DeleteAsync here; both are int, so a swap would compile without
            // warning.
            var res = await _featureServingRecipeService.GetAsync(OrganizationId, id);
            return Ok(_res.Success(res));
        }

        /// <summary>
        /// افزودن یک برنامه پخت جدید
        /// </summary>
        [HttpPost]
        [PolicyAuthorize(PolicyEnum.ManageFeatureCrud, AuthorityClaimEnum.FeatureCreate)]
        [ManageOrganizationFilter]
        public async Task<IActionResult> Add([FromBody] FeatureServingRecipeCreateDto featureServingRecipe, [FromHeader] int OrganizationId)
        {
            var res = await _featureServingRecipeService.AddAsync(OrganizationId, featureServingRecipe);
            // Creation answers 201 with the service result in the envelope body; no Location
            // header is set.
            return StatusCode(201, _res.Success(res));
          
        }

        [HttpPatch("{id}")]
        [PolicyAuthorize(PolicyEnum.ManageFeatureCrud, AuthorityClaimEnum.FeatureUpdate)]
        [ManageOrganizationFilter]
        public async Task<IActionResult> Patch(int id, [FromBody] FeatureServingRecipePatchDto  prm, [FromHeader] int OrganizationId)
        {
            // The service result is awaited but not returned, so the client gets only the success
            // envelope.
            var res = await _featureServingRecipeService.PatchAsync(id, OrganizationId, prm);
            return Ok(_res.Success());
        }


        [HttpPut("{id}")]
        [PolicyAuthorize(PolicyEnum.ManageFeatureCrud, AuthorityClaimEnum.FeatureUpdate)]
        [ManageOrganizationFilter]
        public async Task<IActionResult> Update(int id, [FromBody] FeatureServingRecipeUpdateDto featureServingRecipe,[FromHeader] int OrganizationId)
        {
            var res = await _featureServingRecipeService.UpdateAsync(id, OrganizationId, featureServingRecipe);
            return Ok(_res.Success(res));
        }

        [PolicyAuthorize(PolicyEnum.ManageFeatureCrud, AuthorityClaimEnum.FeatureDelete)]
        [HttpDelete("{id}")]
        [ManageOrganizationFilter]
        public async Task<IActionResult> Delete(int id, [FromHeader] int OrganizationId)
        {
            var res = await _featureServingRecipeService.DeleteAsync(id, OrganizationId);
            return Ok(_res.Success());
        }


    }
}
