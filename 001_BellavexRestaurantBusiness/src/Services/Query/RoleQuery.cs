/*
 * Narrows and shapes Role queries without running them. RoleGroupFilter keeps one RoleScore band
 * chosen by a RoleParams flag, and SelectSummary trims each role to a few fields.
 */
using Microsoft.AspNetCore.Identity;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Query
{
    public class RoleQuery
    {
        public IQueryable<Role> SelectSummary(IQueryable<Role> query)
        {
            // Builds new Role objects holding only Id, Name and MultipleOrganization; any other
            // property keeps its default value.
            return query.Select(x => new Role
            {
                Id = x.Id,
                Name = x.Name,
                MultipleOrganization = x.MultipleOrganization,
            });
        }
        public IQueryable<Role> RoleGroupFilter(IQueryable<Role> query, RoleParams prm)
        {
            // Flags are checked in this order and only the first true one applies, so AdminGroup
            // wins over Customer when both are set. With no flag set, the query comes back
            // unchanged.
            if (prm.AdminGroup)
            {
                // The bands are 100–199, 200–299, 300–599 and 600–1000. Only this band includes
                // its upper bound, so a score of 600 counts as admin, not employee.
                query = query.Where(x => x.RoleScore >= 600 && x.RoleScore <= 1000);
            }
            else if (prm.Employee)
            {
                query = query.Where(x => x.RoleScore >= 300 && x.RoleScore < 600);
            }
            else if (prm.Packet)
            {
                query = query.Where(x => x.RoleScore >= 200 && x.RoleScore < 300);
            }
            else if (prm.Customer)
            {
                query = query.Where(x => x.RoleScore >= 100 && x.RoleScore < 200);
            }
            return query;
        }
    }
}
