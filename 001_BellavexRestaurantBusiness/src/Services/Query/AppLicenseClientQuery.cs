/*
 * Projects client rows into the license-client DTO, flattening the linked license to its
 * activation key text alongside the client's own license ids, dates and identifiers. The query is
 * returned for the caller to run.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Query
{
    public class AppLicenseClientQuery
    {
        /// <summary>
        /// Only ActivationKey comes from the linked license row; every other field, including
        /// ActivationKeyId, is a column of the client itself.
        /// </summary>
        public IQueryable<AppLicenseClientDto> SelectAppLicenseClient(IQueryable<AppClient> query, int organizationId = 0, int languageId = 0)
        {
            var finalQuery = query.Include(x => x.License)
                .Select(x => new AppLicenseClientDto
            {
                SysLicenseServiceId = x.SysLicenseServiceId,
                ActivationKeyId = x.ActivationKeyId,
                ActivationKey = x.License.ActivationKey,
                OrganizationId = x.OrganizationId,
                CreateDate = x.CreateDate,
                UpdateDate = x.UpdateDate,
                EndDate = x.EndDate,
                ApplicationId = x.ApplicationId,
                ClientName = x.ClientName,
                IdentityStamp = x.IdentityStamp,
                UUID = x.UUID
            });
            return finalQuery;
        }
    }
}
