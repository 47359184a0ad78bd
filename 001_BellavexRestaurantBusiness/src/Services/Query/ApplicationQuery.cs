/*
 * Provides two EF Core projections: one turns application rows into detail DTOs, and one turns
 * client rows into AppClientDto with their license nested. Both return the composed query without
 * running it, leaving filtering and execution to the caller.
 */
using System;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Query
{
    public class ApplicationQuery
    {
        /// <summary>
        /// The detail DTO carries the application's own columns, including its Configuration value,
        /// and no client data.
        /// </summary>
        public IQueryable<ApplicationDetailDto> SelectDetail(IQueryable<Application> query)
        {
            var finalQuery = query.Include(x => x.AppClients).Select(x => new ApplicationDetailDto()
            {
                Id = x.Id,
                Activate = x.Activate,
                Name = x.Name,
                Description = x.Description,
                Configuration = x.Configuration
            });
            return finalQuery;
        }

        /// <summary>
        /// Builds the same fields as AppClientQuery.SelectSummary and nests the license under
        /// ActivationKey, so the two mappings need matching edits when AppClientDto changes.
        /// </summary>
        public IQueryable<AppClientDto> SelectAppClient(IQueryable<AppClient> query)
        {
            var finalQuery = query.Include(x=>x.License).Select(y => new AppClientDto
            {
                UUID = y.UUID,
                ClientName = y.ClientName,
                OrganizationId = y.OrganizationId,
                ApplicationId = y.ApplicationId,
                ActivationKey = new ApplicationLicenceDto
                {
                    Id = y.License.Id,
                    ActivationKey = y.License.ActivationKey,
                    CreateDate = y.License.CreateDate,
                    EndDate = y.License.EndDate,
                    UpdateDate = y.License.UpdateDate,
                    Active = y.License.Active
                },
                IdentityStamp = y.IdentityStamp,
                CreateDate = y.CreateDate,
                UpdateDate = y.UpdateDate,
                EndDate = y.EndDate,
                Id = y.Id
            });
            return finalQuery;
        }
    }
}
