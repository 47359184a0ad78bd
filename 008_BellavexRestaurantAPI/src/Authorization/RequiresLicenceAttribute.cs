/*
 * Runs a licence check before the action on requests under /api, unless the action's filters
 * include SkipLicenceCheckAttribute. The application and organisation ids come from two request
 * headers. The application id is looked up in ApplicationDataSet. The organisation id is looked up
 * in a dictionary of licences cached under "LicCheck_AppLicenses", which AppLicenseService fills
 * when the cache is empty. A missing application, a missing licence or a licence more than ten
 * days past ExpiresOn is each reported through ProcessCheckManager with its own ErrorTypeEnum
 * value.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.Filters;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restoran.Contracts;
using System.Threading.Tasks;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Microsoft.AspNetCore.Http;
using Bellavex.Restaurant.Data.Seed.Source;

namespace Bellavex.Restaurant.API.Authorization
{
    public class RequiresLicenceAttribute : ActionFilterAttribute
    {

        public override async Task OnActionExecutionAsync(
            ActionExecutingContext context, ActionExecutionDelegate next)
        {
            // context.Filters lists every filter that applies to this action, controller-level
            // ones included, so putting SkipLicenceCheckAttribute on either the controller or the
            // action disables the check.
            bool skipLicenceCheck = context.Filters.OfType<SkipLicenceCheckAttribute>().Any();

            // Check if the action has the SkipLicenceCheckAttribute applied
            if (!skipLicenceCheck)
            {
                await ValidateLicAsync(context);
            }

            // The base implementation calls next, so the action runs only after ValidateLicAsync
            // has completed.
            await base.OnActionExecutionAsync(context, next);
        }

        private async Task ValidateLicAsync(ActionExecutingContext context)
        {
            var  appLicense = default(SysAppLicenseDto);
            var httpContext = context.HttpContext;
            var cacheService = httpContext.RequestServices.GetService<ICacheService>();
            var appLicenseService = httpContext.RequestServices.GetService<AppLicenseService>();

            // StartsWithSegments matches whole path segments: "/api/orders" is checked, but
            // "/apix" returns here without any check.
            var validReq = httpContext.Request.Path.StartsWithSegments("/api");
            if (!validReq)
            {
                return;
            }

            httpContext.Request.Headers.TryGetValue("X-Licence-ApplicationId", out Microsoft.Extensions.Primitives.StringValues applicationId);
            httpContext.Request.Headers.TryGetValue("X-Licence-OrganizationId", out Microsoft.Extensions.Primitives.StringValues organizationId);

            // An absent or non-numeric header leaves the id at 0, because TryParse sets its out
            // value to 0 on failure; the results are not used.
            int.TryParse(applicationId, out int appId);
            int.TryParse(organizationId, out int orgId);

            //Sistem ID kontrolü
            var app = ApplicationDataSet.GetById(appId);

            if (app is null)
            {
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.LicenceAppInvalid);
            }

            //Firma ID kontrolü
            var licences = await cacheService.GetAsync<Dictionary<int, SysAppLicenseDto>>(
                "LicCheck_AppLicenses", 1440,
                async () =>
                {
                    var licences = await appLicenseService.GetApplicationLicences();
                    return licences;
                });
            // The null-conditional leaves appLicense null when the cache returns no dictionary,
            // which ends the same way as an organisation id with no entry.
            licences?.TryGetValue(orgId, out appLicense);

            if (appLicense == null)
            {
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.LicenceNotFound);
            }
            // This gives a ten-day grace period: for ExpiresOn of 1 March at 00:00, requests pass
            // until 11 March at 00:00 and fail after that.
            var dateTimeExpiry = appLicense.ExpiresOn.AddDays(10);

            // Get the current date
            DateTime currentDate = DateTime.Now;


            // The comparison uses local time from DateTime.Now against ExpiresOn as stored.
            if (currentDate > dateTimeExpiry)
            {
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.LicenceExpired);
            }


        }

    }
}
