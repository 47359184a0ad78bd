/*
 * Builds projections and a filter over table-group queries, and returns composable IQueryables
 * that run only when enumerated. SelectSummary nests each group's tables, SelectKeyValue returns
 * just id, name and display order, and Filter narrows the query by the optional Active flag.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Query
{
    public class TableGroupQuery
    {
        public IQueryable<TableGroupDto> SelectSummary(IQueryable<TableGroup> query)
        {
            // The nested list keeps only tables that are not deleted and are active. A group whose
            // tables are all inactive still appears, with an empty list, and the group itself is
            // not checked for deletion here.
            var result = query
                .Include(x => x.Tables)
                .Select(x => new TableGroupDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    DisplayOrder = x.DisplayOrder,
                    Tables = x.Tables.Where(x=>x.Deleted == false && x.Active == true).Select(y=>new TableKeyValueDto
                    {
                        Id = y.Id,
                        Name = y.Name,
                        DisplayOrder = y.DisplayOrder
                    }).ToList(),
                    CreateDate = x.CreateDate,
                    Active = x.Active
                });
            return result;
        }
        public IQueryable<TableGroupKeyValueDto> SelectKeyValue(IQueryable<TableGroup> query)
        {
            var result = query.Select(x => new TableGroupKeyValueDto()
            {
                Id = x.Id,
                Name = x.Name,
                DisplayOrder = x.DisplayOrder
            });
            return result;
        }
        public IQueryable<TableGroup> Filter(IQueryable<TableGroup> query, TableGroupParams prm)
        {
            // A null Active keeps every group, whether active or not.
            if (prm.Active.HasValue)
            {
                query = query.Where(x => x.Active == prm.Active);
            }
            return query;
        }
    }
}
