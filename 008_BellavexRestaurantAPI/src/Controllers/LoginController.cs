/*
 * Handles three sign-in flows under api/v1/Login: password login, PIN login and token refresh.
 * Each one goes through AuthenticationService and returns an AuthenticationDto inside a
 * ResponseBuilder success envelope. The controller is marked SkipLicenceCheck, and only the
 * refresh action carries a PolicyAuthorize attribute, using the RefreshToken policy with the Read
 * claim.
 */
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.Business;
using Bellavex.Restaurant.Business.Services.Authentication.Dto;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.API.Authorization;
using Bellavex.Restaurant.Entity.Enums;
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restaurant.API.Controllers
{
    [ApiController]
    [Route("api/v1/[controller]")]
    [SkipLicenceCheck]
    public class LoginController : ControllerBase
    {
        private readonly ICurrentUserAccessor _httpContextAccessor;
        private readonly AuthenticationService _authService;
        private readonly ResponseBuilder _res;

        public LoginController(AuthenticationService authService, ResponseBuilder res,
            ICurrentUserAccessor httpContextAccessor)
        {
            _authService = authService;
            _res = res;
            _httpContextAccessor = httpContextAccessor;
        }

        [HttpPost()]
        public async Task<IActionResult> Login([FromBody] LoginDto login)
        {
            var s = await _authService.LoginAsync(login);
            return Ok(_res.Success<AuthenticationDto>(s));
        }
        #region PinLogin

        /// <summary>
        /// PIN login produces the same AuthenticationDto shape as password login, so clients can
        /// handle both results alike.
        /// </summary>
        [HttpPost("pin")]
        public async Task<IActionResult> PinLogin([FromBody] PinLoginDto login)
        {
            var s = await _authService.PinLoginAsync(login);
            return Ok(_res.Success<AuthenticationDto>(s));
        }
        #endregion

        #region RefreshLogin

        [PolicyAuthorize(PolicyEnum.RefreshToken, AuthorityClaimEnum.Read)]
        [HttpPost("refresh")]
        public async Task<IActionResult> RefreshLogin([FromBody] RefreshLoginDto login)
        {
            // Id and ClientStamp come from the current user accessor, not from RefreshLoginDto.
            // They are passed ahead of the body to RefreshLoginAsync.
            var Id = _httpContextAccessor.GetValueOrDefault<int>("Id");
            var ClientStamp = _httpContextAccessor.GetValueOrDefault<string>("ClientStamp");
            var s = await _authService.RefreshLoginAsync(Id, ClientStamp, login);
            return Ok(_res.Success<AuthenticationDto>(s));
        }

        #endregion
    }
}
