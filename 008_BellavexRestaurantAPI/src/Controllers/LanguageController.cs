/*
 * Returns the languages for an organization at api/v1/Language by calling LanguageService and
 * wrapping the result in a ResponseBuilder success envelope.
 */
using Bellavex.Restaurant.API.Core;
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Authorization;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.API.Controllers
{
    [ApiController]
    [Route("api/v1/[controller]")]
    [SkipLicenceCheck()]
    public class LanguageController : ControllerBase
    {
        private readonly LanguageService _languageService;
        private readonly ResponseBuilder _res;

        public LanguageController(ResponseBuilder res, LanguageService languageService)
        {
            _languageService = languageService;
            _res = res;
        }

        [HttpGet]
        public async Task<IActionResult> GetAll([FromQuery] int OrganizationId)
        {
            var s = await _languageService.GetAllAsync(OrganizationId);
            return Ok(_res.Success<LanguageDto>(s));
        }
    }
}
