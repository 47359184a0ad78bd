/*
 * Makes MVC build a PolicyAuthorizeFilter for each use, with the policy name and authority number
 * as its arguments.
 */
using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.API.Helpers.Attributes
{
    public class PolicyAuthorizeAttribute : TypeFilterAttribute
    {
        public PolicyAuthorizeAttribute(PolicyEnum policy = PolicyEnum.ALL_USER_POLICY, AuthorityClaimEnum authority = AuthorityClaimEnum.CheckAllClaims) : base(typeof(PolicyAuthorizeFilter))
        {
            // These fill the filter's string and int constructor parameters in order; dependency
            // injection supplies the remaining services.
            Arguments = new object[] { policy.ToString(), (int)authority };
        }
    }
}
