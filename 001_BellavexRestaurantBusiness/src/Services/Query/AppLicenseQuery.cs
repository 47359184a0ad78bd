/*
 * Projects license rows into AppLicenseDto, keeping the id, active flag, key, organization id and
 * the create, update and end dates. The Select is appended to the caller's query and returned
 * without being executed.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Query
{
    public class AppLicenseQuery
    {
        public IQueryable<AppLicenseDto> SelectAppLicense(IQueryable<ApplicationLicence> query, int organizationId = 0, int languageId = 0)
        {
            var finalQuery = query.Select(x => new AppLicenseDto
            {
                Id = x.Id,
                Active = x.Active,
                ActivationKey = x.ActivationKey,
                OrganizationId = x.OrganizationId,
                CreateDate = x.CreateDate,
                UpdateDate = x.UpdateDate,
                EndDate = x.EndDate
            });
            return finalQuery;
        }
    }
}
