/*
 * Shapes monitor queries by projecting Monitor into new, trimmed Monitor instances instead of
 * DTOs. Filter optionally restricts the rows to one table group.
 */
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Query;

public class MonitorQuery
{
    /// <summary>
    /// Copies Id, Name and both dates, the same fields SelectSummary copies. organizationId and
    /// languageId do not affect the result.
    /// </summary>
    public IQueryable<Monitor> SelectDetail(IQueryable<Monitor> query, int organizationId = 0, int languageId = 0)
    {
        return query.Select(x => new Monitor
        {
            Id = x.Id,
            Name = x.Name,
            CreateDate = x.CreateDate,
            UpdateDate = x.UpdateDate
        });
    }

    public IQueryable<Monitor> SelectSummary(IQueryable<Monitor> query, int organizationId = 0, int languageId = 0)
    {
        return query.Select(x => new Monitor
        {
            Id = x.Id,
            Name = x.Name,
            CreateDate = x.CreateDate,
            UpdateDate = x.UpdateDate,
        });
    }
    /// <summary>
    /// Keeps only Id and Name, so the dates and every other field stay at their defaults.
    /// </summary>
    public IQueryable<Monitor> SelectKeyValue(IQueryable<Monitor> query, int organizationId = 0, int languageId = 0)
    {
        return query.Select(x => new Monitor
        {
            Id = x.Id,
            Name = x.Name,
        });
    }

    /// <summary>
    /// A TableGroupId of 0 or less adds no condition and returns the query unchanged.
    /// </summary>
    public IQueryable<Monitor> Filter(IQueryable<Monitor> query, MonitorGetAllParams prm)
    {
        if (prm.TableGroupId > 0)
            query = query.Where(x => x.TableGroupId == prm.TableGroupId);

        return query;
    }
}
