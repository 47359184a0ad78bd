/*
 * Projects recipe items into DTOs that carry the quantity, the material's id, name and ERP key,
 * and a measure unit.
 */
using System.Linq;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Query
{
    public class FeatureServingRecipeItemQuery
    {
        /// <summary>
        /// The measure unit comes from the material's StockMeasureUnit, not from the item, so every
        /// item of one material shows the same unit. The returned query stays deferred until it is
        /// enumerated.
        /// </summary>
        public IQueryable<FeatureServingRecipeItemDto> SelectSummary(IQueryable<FeatureServingRecipeItem> query, int organizationId = 0)
        {
            return query.Select(x => new FeatureServingRecipeItemDto
            {
                Id = x.Id,
                Quantity = x.Quantity,
                CreateDate = x.CreateDate,
                UpdateDate = x.UpdateDate,
                MeasureUnit = new MeasureUnitKeyValueDto
                {
                    Id = x.Material.StockMeasureUnit.Id,
                    Name = x.Material.StockMeasureUnit.Name
                },
                Material = new MaterialKeyValueDto
                {
                    Id = x.Material.Id,
                    Name = x.Material.Name,
                    ErpIntegrationKey = x.Material.ErpIntegrationKey
                }
            });
        }
    }
}
