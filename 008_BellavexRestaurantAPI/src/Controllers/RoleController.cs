/*
 * Exposes one GET endpoint, api/v1/Role, that lists roles through RoleService. Query-string values
 * bind into RoleParams. Unlike the report group endpoints, it reads no organization header.
 */
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Authorization;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.API.Controllers
{
    [ApiController]
    [Route("api/v1/[controller]")]
    public class RoleController : ControllerBase
    {
        private readonly RoleService _userRoleService;
        private readonly ResponseBuilder _res;
        public RoleController(RoleService userRoleService, ResponseBuilder res)
        {
            _userRoleService = userRoleService;
            _res = res;
        }

        /// <summary>
        /// Carries SkipLicenceCheck in addition to the Definitions policy.
        /// </summary>
        [HttpGet]
        [SkipLicenceCheck]
        [PolicyAuthorize(PolicyEnum.Definitions)]
        public async Task<IActionResult> GetAll([FromQuery] RoleParams prm)
        {
            // The field is named _userRoleService but holds a RoleService.
            var s = await _userRoleService.GetAllAsync(prm);
            return Ok(_res.Success(s));
        }
    }
}
