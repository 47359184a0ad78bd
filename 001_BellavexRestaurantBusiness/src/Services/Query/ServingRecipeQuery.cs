/*
 * Projects serving recipes into ServingRecipeDto, nesting every recipe item with its material and
 * the material's stock measure unit.
 */
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Query
{
    public class ServingRecipeQuery
    {
        public IQueryable<ServingRecipeDto> SelectSummary(IQueryable<ServingRecipe> query)
        {
            // The item mapping is written inline with the same shape as
            // ServingRecipeItemQuery.SelectSummary, so a change to one must be copied to the
            // other. ToList turns each recipe's items into a list, and a recipe with no items gets
            // an empty list.
            return query.Select(x => new ServingRecipeDto
            {
                Id = x.Id,
                Name = x.Name,
                CreateDate = x.CreateDate,
                UpdateDate = x.UpdateDate,
                ServingRecipeItems = x.ServingRecipeItems.Select(y => new ServingRecipeItemDto()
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
                }).ToList()
            });
        }
    }
}
