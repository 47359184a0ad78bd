using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;

namespace Bellavex.Restaurant.API.Helpers.Authorization
{

    public class ManageOrganizationFilter : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext context)
        {
            // StringValues equals a claim value only when the header carries exactly one matching
            // value, so a repeated header never matches.
            var organizationQuery = context.HttpContext.Request.Headers["OrganizationId"];

            // Count is 0 only when the header is absent. A header with an empty value still gets
            // past this check.
            if (organizationQuery.Count == 0)
            {
                var resAna = new { Success = false, Code = 40003, Message = "'OrganizationId' Bilgisi Headerda Zorunludur." };
                context.Result = new ObjectResult(resAna) { StatusCode = 400 };
                return;
            }
            // Only an anonymous action (customer self sign-up) gets here without a user, who manages
            // nothing yet; PolicyAuthorizeFilter has already refused anonymous calls to every other route.
            if (context.HttpContext.User.Identity?.IsAuthenticated != true)
            {
                return;
            }
            // Items are set by PolicyAuthorizeFilter; an action without it reads the same claims from the user.
            var role = context.HttpContext.Items["Role"]?.ToString() ?? context.HttpContext.User.FindFirst(ClaimTypes.Role)?.Value;
            // The role comparison is exact and case-sensitive.
            if (role == "CentralOfficeAdmin") // Merkez admin den gelen isteklere müdahale edilmez.
            {
                return;
            }


            //Management Organization
            var manageOrganization = (List<Claim>)context.HttpContext.Items["ManageOrganizations"] ?? context.HttpContext.User.FindAll("ManageOrganizations").ToList();

            // Managed organizations içinde request yapılan organizasyon var mı kontrol et.
            var checkOrganizationRequest = manageOrganization.FirstOrDefault(x => x.Value == organizationQuery);
            if (checkOrganizationRequest != null) 
            {
                //Organizasyon id si managed organizationsda bulunuyor.
                return; //Authorize
            }


            // A 400 with code 40003 means the header is missing. A 403 with code 40004 means the
            // user does not manage the requested organization.
            var resAuth = new { Success = false, Code = 40004, Message = "Authorization Error" };
            context.Result = new ObjectResult(resAuth) { StatusCode = 403 };
            return;
        }
    }
}
