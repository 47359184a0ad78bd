/*
 * Builds Entity Framework Core queries that turn a caller-supplied IQueryable of Product into DTO
 * shapes of different depth, from a bare key-value list up to a full detail view with feature
 * groups, menu groups and servings. It also provides a Filter step that narrows the product set
 * from a params object. Every method only composes the expression tree and returns it, so no
 * database work happens until the caller enumerates the result, and the whole projection, nested
 * lists included, is then translated together. Filter returns IQueryable<Product>, so it has to
 * run before one of the Select methods, which turn the element type into a DTO. Where a method
 * uses organizationId, it limits menu group links to that organization.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Query;

/// <summary>
/// Holds no fields, so every method works only from its arguments and one instance can serve any
/// number of calls.
/// </summary>
public class ProductQuery
{
    /// <summary>
    /// Full read-only detail view. Feature groups and their features drop rows whose group or
    /// feature is marked Deleted, and menu groups keep only links of the given organization whose
    /// group is not deleted. Servings are returned unfiltered, so deleted or inactive servings
    /// appear too. TaxDefinition and ReportGroup become null when the product has none, while
    /// Language and each CurrencyUnit are always built as objects.
    /// </summary>
    public IQueryable<ProductDetailDto> SelectDetail(IQueryable<Product> query, int organizationId)
    {
        return query.AsNoTracking().Select(x => new ProductDetailDto
        {
            Id = x.Id,
            Name = x.Name,
            CreateDate = x.CreateDate,
            UpdateDate = x.UpdateDate,
            Favorite = x.Favorite,
            ErpIntegrationKey = x.ErpIntegrationKey,
            DisplayOrder = x.DisplayOrder,
            StockMeasureUnitId = x.StockMeasureUnitId,
            TrackStock = x.TrackStock,
            TaxDefinition = x.TaxDefinition != null ? new TaxDefinitionDto
            {
                Id = x.TaxDefinition.Id,
                Name = x.TaxDefinition.Name,
                SystemDefined = x.TaxDefinition.SystemDefined,
                Tax = x.TaxDefinition.Tax,
            } : null,
            Active = x.Active,
            Language = new LanguageDto
            {
                Id = x.Language.Id,
                Name = x.Language.Name,
                NativeName = x.Language.NativeName,
                Code = x.Language.Code,
            },
            FeatureGroups = x.FeatureGroups
                .Where(y => y.FeatureGroup.Deleted == false).Select(g => new FeatureGroupForProductDto
                {
                    Id = g.FeatureGroup.Id,
                    Name = g.FeatureGroup.Name,
                    DisplayOrder = g.FeatureGroup.DisplayOrder,
                    MaxSelectCount = g.FeatureGroup.MaxSelectCount!.Value,
                    MultipleSelect = g.FeatureGroup.MultipleSelect!.Value,
                    Features = g.FeatureGroup.Features
                        .Where(t => t.Feature.Deleted == false)
                        .Select(f => new FeatureForProductDto
                        {
                            Id = f.Feature.Id,
                            Name = f.Feature.Name,
                            DisplayOrder = f.Feature.DisplayOrder,
                            AdditionalPrice = f.Feature.AdditionalPrice!.Value,
                            CurrencyUnit = new CurrencyUnitDto
                            {
                                Id = f.Feature.CurrencyUnit!.Id,
                                Name = f.Feature.CurrencyUnit.Name,
                                Code = f.Feature.CurrencyUnit.Code
                            }
                        }).ToList()
                }).ToList(),
            ReportGroup = x.ReportGroup != null ? new ReportGroupDto
            {
                Id = x.ReportGroup.Id,
                Name = x.ReportGroup.Name,
            } : null,
            MenuGroups = x.MenuGroups
                .Where(y => y.MenuGroup.Deleted == false && y.OrganizationId == organizationId).Select(g => new MenuGroupKeyValueDto
                {
                    Id = g.MenuGroup.Id,
                    Name = g.MenuGroup.Name,
                    DisplayOrder = g.MenuGroup.DisplayOrder
                }).ToList(),
            Servings = x.Servings
                .Select(y => new ServingForProductDto
                {
                    Id = y.Id,
                    ServingType = new ServingTypeKeyValueDto
                    {
                        Id = y.ServingType.Id,
                        Name = y.ServingType.Name,
                        SystemDefined = y.ServingType.SystemDefined,
                    },
                    Barcode = y.Barcode,
                    Price = y.Price,
                    Value = y.Value,
                    DisplayOrder = y.DisplayOrder,
                    Default = y.Default,
                    MeasureUnits = new List<ServingMeasureUnitDto>()
                    {
                        new ServingMeasureUnitDto
                        {
                            // Each serving gets a one-entry MeasureUnits list built here rather
                            // than read from storage: the product's stock measure unit, marked
                            // Default, with Factor and Divisor both 1. For example, a product
                            // whose stock unit has Id 3 yields exactly one entry pointing at unit
                            // 3 for every one of its servings.
                            Default = true,
                            Factor = 1,
                            Divisor = 1,
                            MeasureUnit = new MeasureUnitKeyValueDto
                            {
                                Id = x.StockMeasureUnit.Id,
                                Name = x.StockMeasureUnit.Name
                            }
                        }
                    },
                    CurrencyUnit = new CurrencyUnitDto
                    {
                        Id = y.CurrencyUnit!.Id,
                        Name = y.CurrencyUnit.Name,
                        Code = y.CurrencyUnit.Code,
                    },
                }).ToList(),
            Info = x.Info
        });
    }

    /// <summary>
    /// Lighter variant of SelectDetail for lists that need menu placement. It keeps the same scalar
    /// fields, tax definition and language, plus the given organization's menu groups with deleted
    /// groups removed, but has no feature groups, servings or report group. Unlike SelectDetail, it
    /// does not call AsNoTracking.
    /// </summary>
    public IQueryable<ProductWithMenuDto> SelectProductWithMenu(IQueryable<Product> query, int organizationId)
    {
        return query.Include(x => x.Language)
            .Include(x => x.MenuGroups).ThenInclude(x => x.MenuGroup).Select(x => new ProductWithMenuDto
            {
                Id = x.Id,
                Name = x.Name,
                CreateDate = x.CreateDate,
                UpdateDate = x.UpdateDate,
                Favorite = x.Favorite,
                ErpIntegrationKey = x.ErpIntegrationKey,
                DisplayOrder = x.DisplayOrder,
                StockMeasureUnitId = x.StockMeasureUnitId,
                TrackStock = x.TrackStock,
                TaxDefinition = x.TaxDefinition != null ? new TaxDefinitionDto
                {
                    Id = x.TaxDefinition.Id,
                    Name = x.TaxDefinition.Name,
                    SystemDefined = x.TaxDefinition.SystemDefined,
                    Tax = x.TaxDefinition.Tax,
                } : null,
                Active = x.Active,
                Language = new LanguageDto
                {
                    Id = x.Language.Id,
                    Name = x.Language.Name,
                    NativeName = x.Language.NativeName,
                    Code = x.Language.Code,
                },
                MenuGroups = x.MenuGroups.Where(y => y.MenuGroup.Deleted == false && y.OrganizationId == organizationId).Select(g => new MenuGroupKeyValueDto
                {
                    Id = g.MenuGroup.Id,
                    Name = g.MenuGroup.Name,
                    DisplayOrder = g.MenuGroup.DisplayOrder
                }).ToList(),
                Info = x.Info
            });
    }


    /// <summary>
    /// Cashier-side shape where Servings is a single ServingCaseDto, not a list: the first serving
    /// that is not deleted, is active and is marked Default, or null when no serving qualifies. No
    /// ordering is applied before FirstOrDefault, so when several servings qualify, this code does
    /// not fix which one is returned. Tax, report group, language and Active are not projected.
    /// </summary>
    public IQueryable<ProductCaseDto> SelectForCashierApp(IQueryable<Product> query, int organizationId = 0, PrisarelContext context = null)
    {
        return query
            .Include(x => x.Servings).ThenInclude(x => x.ServingType)
            .Include(x => x.Servings).ThenInclude(x => x.CurrencyUnit)
            .Include(x => x.Servings)
            .Select(p => new ProductCaseDto()
            {
                Id = p.Id,
                Name = p.Name,
                ErpIntegrationKey = p.ErpIntegrationKey,
                Favorite = p.Favorite,
                DisplayOrder = p.DisplayOrder,
                StockMeasureUnitId = p.StockMeasureUnitId,
                TrackStock = p.TrackStock,
                Servings = p.Servings.Where(y => !y.Deleted && y.Active && y.Default).Select(y => new ServingCaseDto
                {
                    Id = y.Id,
                    ServingType = new ServingTypeCaseDto
                    {
                        Id = y.ServingType.Id,
                        Name = y.ServingType.Name,
                        SystemDefined = y.ServingType.SystemDefined,
                    },
                    Price = y.Price,
                    Value = y.Value,
                    Barcode = y.Barcode,
                    DisplayOrder = y.DisplayOrder,
                    Default = y.Default,
                    MeasureUnits = new List<MeasureUnitCaseDto>
                    {
                        new MeasureUnitCaseDto
                        {
                            // The measure unit list always has one entry, taken from the product's
                            // stock measure unit through p rather than from the serving. Unlike
                            // the ServingMeasureUnitDto shape, it carries no factor, divisor or
                            // default flag.
                            Id = p.StockMeasureUnit.Id,
                            Name = p.StockMeasureUnit.Name,
                        }
                    },
                    CurrencyUnit = new CurrencyUnitDto
                    {
                        Code = y.CurrencyUnit.Code,
                        Id = y.CurrencyUnit.Id,
                        Name = y.CurrencyUnit.Name,
                    },
                }).FirstOrDefault()
            });
    }

    /// <summary>
    /// Purchase shape with scalar fields, tax definition and report group (each null when the
    /// product has none), and every serving of the product as a list with no Deleted, Active or
    /// Default filter. Language and the Active flag are not part of this DTO.
    /// </summary>
    public IQueryable<ProductPurchaseDto> SelectPurchase(IQueryable<Product> query, int organizationId)
    {
        return query
            .Include(x => x.Servings).ThenInclude(x => x.CurrencyUnit)
            .Include(x => x.Servings)
            .Select(x => new ProductPurchaseDto
            {
                Id = x.Id,
                Name = x.Name,
                ErpIntegrationKey = x.ErpIntegrationKey,
                Favorite = x.Favorite,
                DisplayOrder = x.DisplayOrder,
                StockMeasureUnitId = x.StockMeasureUnitId,
                TrackStock = x.TrackStock,
                TaxDefinition = x.TaxDefinition != null ? new TaxDefinitionDto
                {
                    Id = x.TaxDefinition.Id,
                    Name = x.TaxDefinition.Name,
                    SystemDefined = x.TaxDefinition.SystemDefined,
                    Tax = x.TaxDefinition.Tax,
                } : null,
                ReportGroup = x.ReportGroup != null ? new ReportGroupDto
                {
                    Id = x.ReportGroup.Id,
                    Name = x.ReportGroup.Name,
                } : null,
                Info = x.Info,
                Servings = x.Servings
                    .Select(y => new ServingForProductDto
                    {
                        Id = y.Id,
                        ServingType = new ServingTypeKeyValueDto
                        {
                            Id = y.ServingType.Id,
                            Name = y.ServingType.Name,
                            SystemDefined = y.ServingType.SystemDefined,
                        },
                        Price = y.Price,
                        Value = y.Value,
                        DisplayOrder = y.DisplayOrder,
                        Barcode = y.Barcode,
                        Default = y.Default,
                        MeasureUnits = new List<ServingMeasureUnitDto>()
                        {
                            new ServingMeasureUnitDto
                            {
                                // Builds the same fixed single measure unit entry as SelectDetail,
                                // but reaches it through the serving's Product navigation. Because
                                // y comes from x.Servings, y.Product is the product x, so the
                                // stock unit is the same one.
                                Default = true,
                                Factor = 1,
                                Divisor = 1,
                                MeasureUnit = new MeasureUnitKeyValueDto
                                {
                                    Id = y.Product.StockMeasureUnit.Id,
                                    Name = y.Product.StockMeasureUnit.Name
                                }
                            }
                        },
                        CurrencyUnit = new CurrencyUnitDto
                        {
                            Id = y.CurrencyUnit.Id,
                            Name = y.CurrencyUnit.Name,
                            Code = y.CurrencyUnit.Code,
                        },
                    }).ToList(),
            });
    }
    
    /// <summary>
    /// Cashier list shape, sorted by product DisplayOrder ascending before projection so the DTOs
    /// come out in that order; products with equal DisplayOrder have no fixed order among
    /// themselves. It reuses ProductPurchaseDto but fills Servings only with servings that are not
    /// deleted, are active and are Default, and it does not set ReportGroup. Servings stays a list
    /// here, so a product with two qualifying servings returns both and one with none returns an
    /// empty list, where SelectForCashierApp returns one serving or null.
    /// </summary>
    public IQueryable<ProductPurchaseDto> SelectForCashierOptimization(IQueryable<Product> query, int organizationId)
    {
        return query
            .Include(x => x.Servings)
            .Include(x => x.Servings).ThenInclude(x => x.CurrencyUnit)
            .Include(x => x.Servings)
            .OrderBy(x => x.DisplayOrder)
            .Select(x => new ProductPurchaseDto
            {
                Id = x.Id,
                ErpIntegrationKey = x.ErpIntegrationKey,
                Name = x.Name,
                DisplayOrder = x.DisplayOrder,
                Favorite = x.Favorite,
                StockMeasureUnitId = x.StockMeasureUnitId,
                TrackStock = x.TrackStock,
                TaxDefinition = x.TaxDefinition != null ? new TaxDefinitionDto
                {
                    Id = x.TaxDefinition.Id,
                    Name = x.TaxDefinition.Name,
                    SystemDefined = x.TaxDefinition.SystemDefined,
                    Tax = x.TaxDefinition.Tax,
                } : null,
                Info = x.Info,
                Servings = x.Servings
                    .Where(y => !y.Deleted && y.Active && y.Default)
                    .Select(y => new ServingForProductDto
                    {
                        Id = y.Id,
                        ServingType = new ServingTypeKeyValueDto
                        {
                            Id = y.ServingType.Id,
                            Name = y.ServingType.Name,
                            SystemDefined = y.ServingType.SystemDefined,
                        },
                        Price = y.Price,
                        Value = y.Value,
                        Default = y.Default,
                        DisplayOrder = y.DisplayOrder,
                        Barcode = y.Barcode,
                        MeasureUnits = new List<ServingMeasureUnitDto>()
                        {
                            new ServingMeasureUnitDto
                            {
                                // As in SelectPurchase, the one measure unit entry is the
                                // product's stock unit with Factor 1 and Divisor 1, marked
                                // Default.
                                Default = true,
                                Factor = 1,
                                Divisor = 1,
                                MeasureUnit = new MeasureUnitKeyValueDto
                                {
                                    Id = y.Product.StockMeasureUnit.Id,
                                    Name = y.Product.StockMeasureUnit.Name
                                }
                            }
                        },
                        CurrencyUnit = new CurrencyUnitDto
                        {
                            Id = y.CurrencyUnit.Id,
                            Name = y.CurrencyUnit.Name,
                            Code = y.CurrencyUnit.Code,
                        },
                    }).ToList()

            });
    }

    /// <summary>
    /// Flat summary with no collections and no nested object other than the tax definition, which
    /// is null when absent. It is the only projection here that exposes Clone.
    /// </summary>
    public IQueryable<ProductDto> SelectSummary(IQueryable<Product> query, int organizationId)
    {
        return query.Select(x => new ProductDto
        {
            Id = x.Id,
            Name = x.Name,
            CreateDate = x.CreateDate,
            UpdateDate = x.UpdateDate,
            DisplayOrder = x.DisplayOrder,
            Favorite = x.Favorite,
            ErpIntegrationKey = x.ErpIntegrationKey,
            StockMeasureUnitId = x.StockMeasureUnitId,
            TrackStock = x.TrackStock,
            TaxDefinition = x.TaxDefinition != null ? new TaxDefinitionDto
            {
                Id = x.TaxDefinition.Id,
                Name = x.TaxDefinition.Name,
                SystemDefined = x.TaxDefinition.SystemDefined,
                Tax = x.TaxDefinition.Tax,
            } : null,
            Active = x.Active,
            Clone = x.Clone,
            Info = x.Info
        });
    }
    
    /// <summary>
    /// Smallest projection: id, name, display order and whether stock is tracked, with no related
    /// entities read.
    /// </summary>
    public IQueryable<ProductKeyValueDto> SelectKeyValue(IQueryable<Product> query)
    {
        return query.Select(x => new ProductKeyValueDto
        {
            Id = x.Id,
            Name = x.Name,
            DisplayOrder = x.DisplayOrder,
            TrackStock = x.TrackStock
        });
    }
    
    /// <summary>
    /// Narrows products from the params. Each line hands WhereIf a guard and a predicate, and every
    /// guard treats an absent value as no filter: a null or empty Search, a LanguageId of zero or
    /// less, a null Active or Clone, and zero for RecordScopeId, MenuGroupId and OriginId. The
    /// predicates that apply narrow the same query one after another, so a product must meet all of
    /// them. For example, Search "pi", LanguageId 0 and Active true keep only active products whose
    /// name contains "pi", in any language.
    /// </summary>
    public IQueryable<Product> Filter(IQueryable<Product> query, ProductGetAllParams prm)
    {
        // Contains is a substring match on Name that the provider translates to SQL, so whether
        // case is ignored depends on the database collation.
        query = query.WhereIf(!string.IsNullOrEmpty(prm.Search), x => x.Name.Contains(prm.Search));

        // LanguageId is guarded with > 0 instead of the != 0 used for the other ids. A negative
        // LanguageId is therefore ignored here, while a negative RecordScopeId, MenuGroupId or
        // OriginId still makes its guard true.
        query = query.WhereIf(prm.LanguageId > 0, x => x.LanguageId == prm.LanguageId);

        // The equality test on the nullable Active is guarded by HasValue, so a null Active
        // returns both active and inactive products; Clone below works the same way.
        query = query.WhereIf(prm.Active.HasValue, x => x.Active == prm.Active);

        query = query.WhereIf(prm.Clone.HasValue, x => x.Clone == prm.Clone);
        
        query = query.WhereIf(prm.RecordScopeId != 0, x => x.RecordScopeId == prm.RecordScopeId);

        // Keeps products that have at least one menu group link to the given group. Neither the
        // link's organization nor the group's Deleted flag is checked here, unlike the menu group
        // lists built in the Select methods.
        query = query.WhereIf(prm.MenuGroupId != 0, x => x.MenuGroups.Any(x => x.MenuGroupId == prm.MenuGroupId));
        
        query = query.WhereIf(prm.OriginId != 0, x => x.OriginId == prm.OriginId);

        return query;
    }
}
