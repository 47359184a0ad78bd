/*
 * An authorization filter that accepts a request only if several checks pass. The Authorization
 * header must have a value, the user must be authenticated, and the token's exp claim must not be
 * in the past. The security stamp (via AuthenticationService) and the named policy (via
 * IAuthorizationService) are checked concurrently. When an authority number is configured, a
 * matching Authority claim is also required. On success, the collected claims are copied into
 * HttpContext.Items, where later filters such as ManageOrganizationFilter read Role and
 * ManageOrganizations. Each failure is reported through ProcessCheckManager with its own
 * ErrorTypeEnum value.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Primitives;
using Bellavex.Restaurant.Business;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Bellavex.Restaurant.API.Helpers
{
    public class PolicyAuthorizeFilter : IAsyncAuthorizationFilter
    {
        private readonly string _policy;
        private readonly int _authority;
        /// <summary>
        /// Set to true when an Authority claim equals _authority; it is read once the matching loop
        /// has finished.
        /// </summary>
        private bool _authorityValidate = false;
        private readonly IAuthorizationService _authorizationService;
        private readonly AuthenticationService _authenticationService;

        public PolicyAuthorizeFilter(string policy, int authority, IAuthorizationService authorizationService, AuthenticationService authenticationService)
        {
            this._policy = policy;
            this._authority = authority;
            this._authorizationService = authorizationService;
            this._authenticationService = authenticationService;
        }

        public async Task OnAuthorizationAsync(AuthorizationFilterContext context)
        {
            // The Headers indexer returns an empty StringValues for an absent header, so Any() is
            // false and TokenNotFound is reported.
            var authorizationHeader = context.HttpContext.Request.Headers["Authorization"] as StringValues?;
            if (authorizationHeader?.Any() != true)
            {
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.TokenNotFound);
            }
            var httpContext = context.HttpContext;

            ClaimsPrincipal principal = context.HttpContext.User;
            if (!principal.Identity.IsAuthenticated)
            { 
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.SecurityStampNotFound);
            }

            var claimsIdentity = httpContext.User.Identity as ClaimsIdentity;
            var authorityClaimList = new List<Claim>();
            var manageOrganizations = new List<Claim>();
            long claimExp = 0;
            int userId = 0;
            int defaultTranslateLanguageId = 0;
            string tokenSecurityStamp = null;
            string role = null;
            string clientStamp = null;
            // One pass sorts the claims by type. Authority and ManageOrganizations gather every
            // matching claim, while for the single-valued types a repeated claim overwrites the
            // earlier one, so the last one wins.
            for (var i = 0; i < claimsIdentity.Claims.Count(); i++)
            {
                switch (claimsIdentity.Claims.ElementAt(i).Type)
                {
                    case "Authority":
                        authorityClaimList.Add(claimsIdentity.Claims.ElementAt(i));
                        break;
                    case "ManageOrganizations":
                        manageOrganizations.Add(claimsIdentity.Claims.ElementAt(i));
                        break;
                    case "exp":
                        // exp holds Unix time in seconds, as in a JWT.
                        claimExp = long.Parse(claimsIdentity.Claims.ElementAt(i).Value);
                        break;
                    case "Id":
                        userId = int.Parse(claimsIdentity.Claims.ElementAt(i).Value);
                        break;
                    case "SecurityStamp":
                        tokenSecurityStamp = claimsIdentity.Claims.ElementAt(i).Value;
                        break;
                    case ClaimTypes.Role:
                        role = claimsIdentity.Claims.ElementAt(i).Value;
                        break;
                    case "DefaultTranslateLanguageId":
                        defaultTranslateLanguageId = int.Parse(claimsIdentity.Claims.ElementAt(i).Value);
                        break;
                    case "ClientStamp":
                        clientStamp = claimsIdentity.Claims.ElementAt(i).Value;
                        break;
                }

            }
            DateTimeOffset dto = System.DateTimeOffset.Now;
            dto = dto.ToLocalTime();
            // ToUnixTimeSeconds does not depend on the offset, so ToLocalTime does not change this
            // number. With exp 1000 and a current time of 1001 the token is expired; an exp equal
            // to now still passes.
            var currentDateTimeClaimExp = dto.ToUnixTimeSeconds();
            if (claimExp < currentDateTimeClaimExp)
            {
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.TokenIsExpired);
            }

            // Both checks start at once, and WhenAll waits for both, so a failure in either
            // surfaces at this await.
            await Task.WhenAll(CheckSecurityStamp(userId, tokenSecurityStamp), CheckPolicy(principal));

            // An authority value of 0 skips the Authority claim check entirely.
            if (_authority != 0)
            {
                // Claims are compared as strings, so an authority of 12 matches only a claim whose
                // value is exactly "12".
                var AuthorityString = _authority.ToString();
                for (var i = 0; i < authorityClaimList.Count(); i++)
                {
                    if (authorityClaimList[i].Value == AuthorityString)
                    {
                        _authorityValidate = true;
                        break;
                    }
                }

                if (_authorityValidate == false)
                {
                    ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.AuthorizationError);
                }
            }

            // Items are per request; ManageOrganizationFilter reads "Role" and
            // "ManageOrganizations" from here and otherwise falls back to the user's claims.
            httpContext.Items["Id"] = userId;
            httpContext.Items["Authority"] = authorityClaimList;
            httpContext.Items["Role"] = role;
            httpContext.Items["ManageOrganizations"] = manageOrganizations;
            httpContext.Items["ClientStamp"] = clientStamp;
            httpContext.Items["DefaultTranslateLanguageId"] = defaultTranslateLanguageId;
        }

        private async Task CheckSecurityStamp(int userId, string tokenSecurityStamp)
        {
            // tokenSecurityStamp is still null when the token carries no SecurityStamp claim, and
            // userId is 0 when it has no Id claim.
            bool isChecked = await _authenticationService.ValidateClientSecurityStampAsync(userId, tokenSecurityStamp);
            if (!isChecked)
            {
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.SecurityStampNotFound);
            }
        }

        private async Task CheckPolicy(ClaimsPrincipal user)
        {
            // _policy is the PolicyEnum name as a string, so it must match a registered policy
            // name for the string overload of AuthorizeAsync.
            var authorizeResult = await _authorizationService.AuthorizeAsync(user, _policy);
            if (!authorizeResult.Succeeded)
            {
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.AuthorizationError);
            }
        }
    }
}
