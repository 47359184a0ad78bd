/*
 * Projects serving recipes into DTOs, each with its items nested, in one deferred query.
 */
using System.Linq;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Query
{
    public class FeatureServingRecipeQuery
    {
        /// <summary>
        /// The item mapping repeats FeatureServingRecipeItemQuery.SelectSummary field for field,
        /// including the unit taken from the material's StockMeasureUnit, so a change to either
        /// shape needs the same change in the other to keep their outputs alike. A recipe with no
        /// items gets an empty list. FeatureId is passed through as the raw key without loading the
        /// feature.
        /// </summary>
        public IQueryable<FeatureServingRecipeDto> SelectSummary(IQueryable<FeatureServingRecipe> query, int organizationId = 0)
        {
            return query
                .Select(x => new FeatureServingRecipeDto
                {
                    Id = x.Id,
                    Name = x.Name,
                    FeatureId = x.FeatureId,
                    CreateDate = x.CreateDate,
                    UpdateDate = x.UpdateDate,
                    FeatureServingRecipeItems = x.FeatureServingRecipeItems.Select(y => new FeatureServingRecipeItemDto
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
