/*
 * Projects report groups to DTOs holding only Id, Name and the Deleted flag, so deleted groups are
 * kept and marked rather than left out.
 */
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;
using System.Linq;

namespace Bellavex.Restaurant.Business.Services.Query
{
    public class ReportGroupQuery
    {
        public IQueryable<ReportGroupDto> SelectSummary(IQueryable<ReportGroup> query, int organizationId = 0)
        {
            return query.Select(x => new ReportGroupDto
            {
                Id = x.Id,
                Name = x.Name,
                Deleted = x.Deleted,
            });
        }
    }
}
