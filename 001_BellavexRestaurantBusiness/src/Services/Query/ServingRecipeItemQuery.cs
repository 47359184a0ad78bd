/*
 * Projects serving recipe items into ServingRecipeItemDto, pairing each quantity with key-value
 * summaries of its material and that material's unit.
 */
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Query
{
    public class ServingRecipeItemQuery
    {
        public IQueryable<ServingRecipeItemDto> SelectSummary(IQueryable<ServingRecipeItem> query, int organizationId = 0)
        {
            // The measure unit is read through Material.StockMeasureUnit rather than from the
            // item, so a quantity is expressed in the stock unit of its material.
            return query.Select(y => new ServingRecipeItemDto()
            {
                Id = y.Id,
                Quantity = y.Quantity,
                CreateDate = y.CreateDate,
                UpdateDate = y.UpdateDate,
                MeasureUnit = new MeasureUnitKeyValueDto
                {
                    Id = y.Material.StockMeasureUnit.Id,
                    Name = y.Material.StockMeasureUnit.Name
                },
                Material = new MaterialKeyValueDto
                {
                    Id = y.Material.Id,
                    Name = y.Material.Name,
                    ErpIntegrationKey = y.Material.ErpIntegrationKey
                }
            });
        }
    }
}
