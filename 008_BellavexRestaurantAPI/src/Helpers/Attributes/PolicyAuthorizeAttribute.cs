using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.Entity.Core.EnumHelper;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.API.Helpers.Attributes
{
    public class PolicyAuthorizeAttribute : TypeFilterAttribute
    {
        public PolicyAuthorizeAttribute(PolicyEnum policy, AuthorityClaimEnum authority = AuthorityClaimEnum.CheckAllClaims) : base(typeof(PolicyAuthorizeFilter))
        {
            Arguments = new object[] { policy.ToString(), (int)authority };
        }
    }
}
