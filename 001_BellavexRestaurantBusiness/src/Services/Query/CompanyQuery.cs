/*
 * Projects companies into DTOs that list their organizations as id and name pairs. EF Core loads
 * the nested list when the query runs, and a company without organizations gets an empty list
 * rather than null.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Query
{
    public class CompanyQuery
    {
        public IQueryable<CompanyDto> SelectSummary(IQueryable<Company> query)
        {
            var finalQuery = query
                .Include(x => x.Organizations)
                .Select(x => new CompanyDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    Organizations = x.Organizations.Select(z => new OrganizationKeyValueDto
                    {
                        Id = z.Id,
                        Name = z.Name
                    }).ToList()
                });
            return finalQuery;
        }
    }
}
