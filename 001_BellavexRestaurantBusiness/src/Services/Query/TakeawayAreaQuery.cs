/*
 * Projects takeaway-area queries into DTOs that carry only id, name and minimum price. The query
 * stays deferred, so callers can still page or sort it before it runs.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Query;

public class TakeawayAreaQuery
{
    public IQueryable<TakeawayAreaDto> SelectSummary(IQueryable<TakeawayArea> query, int organizationId = 0)
    {
        var result = query.Select(x => new TakeawayAreaDto()
        {
            Id = x.Id,
            Name = x.Name,
            MinimumPrice = x.MinimumPrice
        });
        return result;
    }
}
