/*
 * Builds Entity Framework query pieces for servings. Filter narrows an IQueryable of Serving rows
 * by optional parameters, and SelectDetail or SelectSummary then turns the result into DTOs.
 * Filter works on entity queries and both selectors return DTO queries, so filtering has to come
 * before projection. None of these methods touches the database: each only extends the expression,
 * which runs when the caller enumerates it. Both projections build the same one-entry measure-unit
 * list from the product's stock unit.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Query;

public class ServingQuery
{
    /// <summary>
    /// Projects each serving into the detail DTO. It includes the product's id, name, order and
    /// stock-tracking flag, which the summary projection leaves out. Related data such as the type,
    /// currency and product is read through navigation properties inside the projection.
    /// </summary>
    public IQueryable<ServingDetailDto> SelectDetail(IQueryable<Entity.Serving> query, int organizationId = 0)
    {
        var result = query
            .Include(x => x.CurrencyUnit)
            .Include(x => x.ServingType)
            .Select(x => new ServingDetailDto()
            {
                Id = x.Id,
                ServingType = new ServingTypeKeyValueDto
                {
                    Id = x.ServingType.Id,
                    Name = x.ServingType.Name,
                    SystemDefined = x.ServingType.SystemDefined
                },
                Value = x.Value,
                Barcode = x.Barcode,
                Default = x.Default,
                DisplayOrder = x.DisplayOrder,
                CreateDate = x.CreateDate,
                Active = x.Active,
                Price = x.Price,
                MeasureUnits = new List<ServingMeasureUnitDto>()
                {
                    new()
                    {
                        // The measure-unit list always holds exactly one entry: the product's
                        // stock unit with factor 1 and divisor 1, marked as default. For a product
                        // stocked in a single unit, the list is therefore [{Default true, Factor
                        // 1, Divisor 1, that unit}], a one-to-one ratio.
                        Default = true,
                        Divisor = 1,
                        Factor = 1,
                        MeasureUnit = new MeasureUnitKeyValueDto()
                        {
                            Id = x.Product.StockMeasureUnit.Id,
                            Name = x.Product.StockMeasureUnit.Name
                        }
                    }
                },
                Product = new ProductKeyValueDto
                {
                    Id = x.Product.Id,
                    Name = x.Product.Name,
                    DisplayOrder = x.Product.DisplayOrder,
                    TrackStock = x.Product.TrackStock
                },
                CurrencyUnit = new CurrencyUnitDto
                {
                    Id = x.CurrencyUnit.Id,
                    Name = x.CurrencyUnit.Name,
                    Code = x.CurrencyUnit.Code
                }
            });
        return result;
    }

    /// <summary>
    /// Projects into the lighter summary DTO. It has the same serving fields, currency and
    /// measure-unit list as the detail form, adds UpdateDate, and has no product block.
    /// </summary>
    public IQueryable<ServingDto> SelectSummary(IQueryable<Entity.Serving> query, int organizationId = 0)
    {
        var result = query
            .Include(x => x.ServingType)
            .Include(x => x.CurrencyUnit)
            .Select(x => new ServingDto()
            {
                Id = x.Id,
                ServingType = new ServingTypeKeyValueDto
                {
                    Id = x.ServingType.Id,
                    Name = x.ServingType.Name,
                    SystemDefined = x.ServingType.SystemDefined
                },
                Value = x.Value,
                Default = x.Default,
                Barcode = x.Barcode,
                UpdateDate = x.UpdateDate,
                CreateDate = x.CreateDate,
                Price = x.Price,
                DisplayOrder = x.DisplayOrder,
                Active = x.Active,
                MeasureUnits = new List<ServingMeasureUnitDto>()
                {
                    new()
                    {
                        // This is the same fixed one-entry list as in SelectDetail, so both
                        // projections report a serving in its product's stock unit.
                        Default = true,
                        Factor = 1,
                        Divisor = 1,
                        MeasureUnit = new MeasureUnitKeyValueDto()
                        {
                            Id = x.Product.StockMeasureUnit.Id,
                            Name = x.Product.StockMeasureUnit.Name
                        }
                    }
                },
                CurrencyUnit = new CurrencyUnitDto
                {
                    Id = x.CurrencyUnit.Id,
                    Name = x.CurrencyUnit.Name,
                    Code = x.CurrencyUnit.Code
                }
            });
        return result;
    }

    /// <summary>
    /// Each parameter that is set adds another Where clause, so the conditions combine with AND.
    /// Parameters that are not set leave the query unchanged. The method returns an entity query,
    /// so its result can still be passed to either selector.
    /// </summary>
    public IQueryable<Entity.Serving> Filter(IQueryable<Entity.Serving> query, ServingGetAllParams prm)
    {

        // Only positive ids filter. Zero or a negative value means any currency.
        if (prm.CurrencyUnitId > 0)
        {
            query = query.Where(x => x.CurrencyUnitId == prm.CurrencyUnitId);
        }

        // Unlike the positive-id checks, any non-zero scope id filters here, including a negative
        // one.
        if (prm.RecordScopeId != 0)
        {
            query = query.Where(x => x.RecordScopeId == prm.RecordScopeId);
        }

        // If both SystemDefined and UserDefined are set, the two opposite conditions together
        // match no rows. If neither is set, both kinds are kept.
        if (prm.SystemDefined)
        {
            query = query.Where(x => x.SystemDefined == true);
        }

        if (prm.UserDefined)
        {
            query = query.Where(x => x.SystemDefined == false);
        }

        // Default is nullable. Null skips this filter, true keeps only default servings, and false
        // keeps only the others.
        if (prm.Default.HasValue)
        {
            query = query.Where(x => x.Default == prm.Default.Value);
        }
        
        if (prm.ProductId > 0)
        {
            query = query.Where(x => x.ProductId == prm.ProductId);
        }

        // A null Active keeps both active and inactive servings.
        if (prm.Active.HasValue)
        {
            query = query.Where(x => x.Active == prm.Active);
        }

        return query;
    }
}
