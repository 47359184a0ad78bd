/*
 * Projects material entities into MaterialDto summaries, copying identity, name, integration key,
 * timestamps and stock unit id; the returned query stays deferred until a caller enumerates it.
 */
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;
using System.Linq;

namespace Bellavex.Restaurant.Business.Services.Query
{
    public class MaterialQuery
    {
        public IQueryable<MaterialDto> SelectSummary(IQueryable<Material> query)
        {
            return query.Select(x => new MaterialDto
            {
                Id = x.Id,
                Name = x.Name,
                ErpIntegrationKey = x.ErpIntegrationKey,
                CreateDate = x.CreateDate,
                UpdateDate = x.UpdateDate,
                StockMeasureUnitId = x.StockMeasureUnitId
            });
        }
    }
}
