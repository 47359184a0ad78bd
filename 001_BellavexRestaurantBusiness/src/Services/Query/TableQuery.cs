/*
 * Supplies the filter and projections used to read tables. Filter narrows a Table query by active
 * flag and group, and SelectSummary or SelectKeyValue then turns that query into DTOs. Filter
 * works on entity queries, so it has to run before a selector. Both selectors carry
 * LastOrderEditDate, so callers can see when a table's order was last changed.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Query
{
    public class TableQuery
    {
        public IQueryable<Table> Filter(IQueryable<Table> query, TableParams prm)
        {
            // A null Active skips this condition, so both active and inactive tables remain.
            if (prm.Active.HasValue)
            {
                query = query.Where(x => x.Active == prm.Active);
            }
            // A group id of 0 means all groups. Any other value filters, including a negative one.
            if (prm.TableGroupId != 0)
            {
                query = query.Where(x => x.TableGroupId == prm.TableGroupId);
            }
            return query;
        }
        public IQueryable<TableDto> SelectSummary(IQueryable<Table> query)
        {
            // The summary embeds the table's group and its status as small nested DTOs, read
            // through navigation properties, alongside the chair count and creation date.
            var result = query
                .Include(x => x.TableGroup)
                .Include(x=>x.Status)
                .Select(x => new TableDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    ChairCount = x.ChairCount,
                    DisplayOrder = x.DisplayOrder,
                    LastOrderEditDate = x.LastOrderEditDate,
                    TableGroup = new TableGroupKeyValueDto
                    {
                        Id = x.TableGroup.Id,
                        Name = x.TableGroup.Name,
                        DisplayOrder = x.TableGroup.DisplayOrder
                    },
                    Status = new TableStatusDto
                    {
                        Id = x.Status.Id,
                        Status = x.Status.Status
                    },
                    CreateDate = x.CreateDate,
                    Active = x.Active
                });
            return result;
        }  
        public IQueryable<TableKeyValueDto> SelectKeyValue(IQueryable<Table> query)
        {
            // The key-value form drops group, status and chair count but keeps LastOrderEditDate.
            var result = query
                .Select(x=>new TableKeyValueDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    DisplayOrder = x.DisplayOrder,
                    LastOrderEditDate = x.LastOrderEditDate
                });
            return result;
        }
    }

}
