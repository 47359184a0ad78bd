/*
 * Reads, creates, updates, patches and soft-deletes products. Each public method opens its own
 * database context from the factory and disposes it on return. The list methods share one
 * pipeline: filter by the deleted flag and by organization, apply the query schema's filters and
 * projection, then either return one page or load every row, check it and sort it in memory by
 * display order. AddAsync and UpdateAsync run inside a transaction and pass that same context to
 * the serving, feature-group and menu-group services, so every write commits or rolls back
 * together. Both then reload the product through GetAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Microsoft.EntityFrameworkCore;
using Serilog;
using Bellavex.Restaurant.Business.Common.Dto.Predicate;
using Bellavex.Restaurant.Business.Config;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Query;
using Bellavex.Restaurant.Business.Result;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Data.Common.Interfaces;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;
using ProcessCheckManager = Bellavex.Restaurant.Entity.Core.ExceptionHandler.ProcessCheckManager;

namespace Bellavex.Restaurant.Business.Services;

/// <summary>
/// Service layer for products; holds no per-request state, since every method works through a
/// context it creates and disposes itself.
/// </summary>
public class ProductService
{
    /// <summary>
    /// Produces a new context per call; contexts are never kept in fields, so separate calls never
    /// share tracked entities.
    /// </summary>
    private readonly DbContextFactory _factory;
    /// <summary>
    /// Supplies the shared filter logic and the projections that turn product queries into the
    /// different list DTOs.
    /// </summary>
    private readonly ProductQuery _querySchema;
    /// <summary>
    /// Used only when adding a product, to fetch the organization's record configuration whose
    /// RecordScopeId is stamped on the new row.
    /// </summary>
    private readonly OrganizationBehaviorManagement _management;
    /// <summary>
    /// Receives the caller's context so feature-group links are written inside the caller's
    /// transaction.
    /// </summary>
    private readonly ProductFeatureGroupService _productFeatureGroupService;
    /// <summary>
    /// Receives the caller's context so menu-group links are written inside the caller's
    /// transaction.
    /// </summary>
    private readonly ProductMenuGroupService _productMenuGroupService;
    /// <summary>
    /// Inserts the default serving while a product is being created, using the creating method's
    /// context.
    /// </summary>
    private readonly ServingService _servingService;
    private readonly ValidatorManager _validator;
    private readonly AppConfig _config;

    public ProductService(
        ProductQuery querySchame,
        OrganizationBehaviorManagement management,
        ProductMenuGroupService productMenuGroupService,
        DbContextFactory factory,
        ServingService servingService,
        ProductFeatureGroupService productFeatureGroupService,
        ValidatorManager validator,
        AppConfig config)
    {
        _factory = factory;
        _management = management;
        _servingService = servingService;
        _querySchema = querySchame;
        _productFeatureGroupService = productFeatureGroupService;
        _productMenuGroupService = productMenuGroupService;
        _validator = validator;
        _config = config;
    }

    /// <summary>
    /// Lists products with their menu data; the caller chooses between a single page and the full
    /// sorted list through prm.Pagination.
    /// </summary>
    public async Task<ServiceResult<List<ProductWithMenuDto>>> GetAllProductWithMenuAsync(
        ProductGetAllParams prm,
        int organizationId = 0
    )
    {
        // Organization id is checked first, before any context is opened.
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        await using var context = _factory.CreateDbContext();

        var result = new ServiceResult<List<ProductWithMenuDto>>();

        // Deleted must equal prm.Deleted exactly, so the same call lists either live or deleted
        // products, never both; the organization filter is added only when its condition,
        // organizationId > 0, holds.
        var query = context.Products
                .Where(x => x.Deleted == prm.Deleted)
                .WhereIf(organizationId > 0, x => x.OrganizationId == organizationId)
                .AsNoTracking()
                .AsQueryable();

        // Caller-supplied filters are applied before projection, so they run against entity
        // columns rather than DTO fields.
        query = _querySchema.Filter(query, prm);
        var queryModel = _querySchema.SelectProductWithMenu(query, organizationId);

        // The paged branch returns early and skips both CheckGetAllError and the DisplayOrder sort
        // below, so page order depends entirely on the pagination helper.
        if (prm.Pagination)
        {
            return result.LoadFromPaginationResult(await context.GetAllPaginedAsync(queryModel, prm));
        }


        result.Data = await queryModel.ToListAsync();
        ProcessCheckManager.CheckGetAllError(result.Data);
        // Sorting happens in memory after loading; OrderBy is stable, so products sharing a
        // DisplayOrder keep the order the database returned.
        result.Data = result.Data.OrderBy(x => x.DisplayOrder).ToList();

        return result;
    }

    /// <summary>
    /// Same pipeline as GetAllProductWithMenuAsync, projected to purchase DTOs instead.
    /// </summary>
    public async Task<ServiceResult<List<ProductPurchaseDto>>> GetAllPurchaseAsync(
        ProductGetAllParams prm,
        int organizationId = 0
    )
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        await using var context = _factory.CreateDbContext();

        var result = new ServiceResult<List<ProductPurchaseDto>>();

        var query = context.Products
                .Where(x => x.Deleted == prm.Deleted)
                .WhereIf(organizationId > 0, x => x.OrganizationId == organizationId)
                .AsNoTracking()
                .AsQueryable();

        query = _querySchema.Filter(query, prm);
        var queryModel = _querySchema.SelectPurchase(query, organizationId);

        if (prm.Pagination)
        {
            return result.LoadFromPaginationResult(await context.GetAllPaginedAsync(queryModel, prm));
        }

        result.Data = await queryModel.ToListAsync();
        ProcessCheckManager.CheckGetAllError(result.Data);
        result.Data = result.Data.OrderBy(x => x.DisplayOrder).ToList();

        return result;
    }

    /// <summary>
    /// Same pipeline again, projected to summary DTOs.
    /// </summary>
    public async Task<ServiceResult<List<ProductDto>>> GetAllSummaryAsync(
        ProductGetAllParams prm,
        int organizationId = 0)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        await using var context = _factory.CreateDbContext();
        var result = new ServiceResult<List<ProductDto>>();

        var query = context.Products
                .Where(x => x.Deleted == prm.Deleted)
                .WhereIf(organizationId > 0, x => x.OrganizationId == organizationId)
                .AsNoTracking()
                .AsQueryable();

        query = _querySchema.Filter(query, prm);
        var queryModel = _querySchema.SelectSummary(query, organizationId);

        if (prm.Pagination)
        {
            return result.LoadFromPaginationResult(await context.GetAllPaginedAsync(queryModel, prm));
        }

        result.Data = await queryModel.ToListAsync();
        ProcessCheckManager.CheckGetAllError(result.Data);
        result.Data = result.Data.OrderBy(x => x.DisplayOrder).ToList();

        return result;
    }

    /// <summary>
    /// Same pipeline with the key/value projection, which, unlike the other projections, is not
    /// given the organization id.
    /// </summary>
    public async Task<ServiceResult<List<ProductKeyValueDto>>> GetAllKeyValueAsync(
        ProductGetAllParams prm,
        int organizationId = 0)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        await using var context = _factory.CreateDbContext();

        var result = new ServiceResult<List<ProductKeyValueDto>>();

        var query = context.Products
                .Where(x => x.Deleted == prm.Deleted)
                .WhereIf(organizationId > 0, x => x.OrganizationId == organizationId)
                .AsNoTracking()
                .AsQueryable();

        query = _querySchema.Filter(query, prm);
        // Sorting below still uses DisplayOrder, so the key/value projection must carry that
        // field.
        var queryModel = _querySchema.SelectKeyValue(query);

        if (prm.Pagination)
        {
            return result.LoadFromPaginationResult(await context.GetAllPaginedAsync(queryModel, prm));
        }

        result.Data = await queryModel.ToListAsync();
        ProcessCheckManager.CheckGetAllError(result.Data);
        result.Data = result.Data.OrderBy(x => x.DisplayOrder).ToList();

        return result;
    }


    /// <summary>
    /// Sets display order for a batch of products. Each item costs one lookup, ids that match no
    /// product are skipped without error, and all changes are saved in a single update at the end.
    /// </summary>
    public async Task PatchOrderDisplay(OrderDisplayPatchDto data)
    {
        await using var context = _factory.CreateDbContext();
        var items = new List<Product>();
        foreach (var item in data.Items)
        {
            // The lookup is tracked, so if an id appears twice the same entity is returned again
            // and the later OrderDisplay value wins.
            Product? productEnt =
                await context.Products.FirstOrDefaultAsync(x => x.Id == item.ItemId);
            if (productEnt is not null)
            {
                productEnt.DisplayOrder = item.OrderDisplay;
                items.Add(productEnt);
            }
        }

        await context.UpdateRangeAsyncExt(items);
    }


    #region ForCASHIER

    /// <summary>
    /// Builds the cashier app's product list. It loads a purchase projection and every menu-group
    /// link for the organization in two queries, then assembles the cashier DTOs in memory.
    /// </summary>
    public async Task<ServiceResult<List<ProductCaseDto>>> GetAllForCashierAppAsync(
        ProductGetAllCashierParams prm,
        int organizationId = 0)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        await using var context = _factory.CreateDbContext();

        var result = new ServiceResult<List<ProductCaseDto>>();

        // Unlike the other list methods, the organization filter is applied unconditionally here.
        var query = context.Products
                .Where(x => x.Deleted == prm.Deleted && x.OrganizationId == organizationId)
                .AsNoTracking()
                .AsQueryable()
            ;

        // A positive MenuId keeps only products that belong to a menu group attached to that menu;
        // 0 or less returns every product.
        if (prm.MenuId > 0)
        {
            query = query.Where(x => x.MenuGroups.Any(y => y.MenuGroup.Menus.Any(k => k.MenuId == prm.MenuId)))
                .AsQueryable();
        }

        List<ProductPurchaseDto> cashierPurchaseModel = await _querySchema
            .SelectForCashierOptimization(query, organizationId).ToListAsync();
        // Loading all of the organization's product/menu-group links once lets the mapping below
        // join them in memory instead of querying per product.
        List<ProductMenuGroup> productMenu = await context.ProductMenuGroups
            .Where(x => x.OrganizationId == organizationId)
            .ToListAsync();
        // Each product carries only the ids of its menu groups and a single serving, the first in
        // the projection's order, or null when it has none.
        List<ProductCaseDto> productData = cashierPurchaseModel.Select(model => new ProductCaseDto
        {
            Id = model.Id,
            Name = model.Name,
            ErpIntegrationKey = model.ErpIntegrationKey,
            StockMeasureUnitId = model.StockMeasureUnitId,
            Favorite = model.Favorite,
            DisplayOrder = model.DisplayOrder,
            TrackStock = model.TrackStock,
            MenuGroups = productMenu.Where(x => x.ProductId == model.Id).Select(x => x.MenuGroupId).ToList(),
            Servings = model.Servings.Select(s => new ServingCaseDto()
            {
                Id = s.Id,
                ServingType = new ServingTypeCaseDto()
                {
                    Id = s.ServingType.Id, Name = s.ServingType.Name, SystemDefined = s.ServingType.SystemDefined
                },
                Price = s.Price,
                Barcode = s.Barcode,
                Value = s.Value,
                Default = s.Default,
                MeasureUnits = new List<MeasureUnitCaseDto>
                {
                    new()
                    {
                        // Only the first measure unit of that serving is copied into the cashier
                        // DTO.
                        Id = s.MeasureUnits[0].MeasureUnit.Id,
                        Name = s.MeasureUnits[0].MeasureUnit.Name
                    },
                },
                CurrencyUnit = new CurrencyUnitDto()
                {
                    Code = s.CurrencyUnit.Code, Id = s.CurrencyUnit.Id, Name = s.CurrencyUnit.Name
                }
            }).FirstOrDefault()
        }).ToList();

        // The check runs on the fully mapped list, after all in-memory assembly.
        ProcessCheckManager.CheckGetAllError(productData);
        result.Data = productData;

        return result;
    }

    #endregion


    /// <summary>
    /// Builds the full product detail: one query for the product's own fields and optional
    /// references, then separate queries for menu groups, feature groups and servings.
    /// </summary>
    public async Task<ServiceResult<ProductDetailDto>> GetAsync(
        int id,
        int organizationId = 0,
        ProductGetParams? prm = null)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        ProcessCheckManager.CheckIdError(id);

        var result = new ServiceResult<ProductDetailDto>();

        await using PrisarelContext ctx = _factory.CreateDbContext();
        // Only a live product that belongs to the given organization matches; tax definition,
        // language and report group become null in the DTO when the product has none.
        ProductDetailDto? productDto = await ctx.Products.AsNoTracking().AsQueryable()
            .Where(x => x.Id == id && x.OrganizationId == organizationId && !x.Deleted).AsNoTracking()
            .Select(x => new ProductDetailDto
            {
                Id = x.Id,
                Name = x.Name,
                CreateDate = x.CreateDate,
                UpdateDate = x.UpdateDate,
                Favorite = x.Favorite,
                ErpIntegrationKey = x.ErpIntegrationKey,
                DisplayOrder = x.DisplayOrder,
                Active = x.Active,
                Info = x.Info,
                StockMeasureUnitId = x.StockMeasureUnitId,
                TrackStock = x.TrackStock,
                TaxDefinition = x.TaxDefinition == null
                    ? null
                    : new TaxDefinitionDto()
                    {
                        Id = x.TaxDefinition.Id,
                        Name = x.TaxDefinition.Name,
                        SystemDefined = x.TaxDefinition.SystemDefined,
                        Tax = x.TaxDefinition.Tax,
                    },
                Language = x.Language == null
                    ? null
                    : new LanguageDto()
                    {
                        Id = x.Language.Id,
                        Name = x.Language.Name,
                        NativeName = x.Language.NativeName,
                        Code = x.Language.Code,
                    },
                ReportGroup = x.ReportGroup == null
                    ? null
                    : new ReportGroupDto()
                    {
                        Id = x.ReportGroup.Id,
                        Name = x.ReportGroup.Name,
                    }
            }).FirstOrDefaultAsync();

        // A missing, deleted or other-organization product is reported as ProductNotFound, before
        // any of the child queries run.
        if (productDto is null)
        {
            ProcessCheckManager.BuildExceptionAndThrow(ErrorTypeEnum.ProductNotFound);
        }

        // Deleted menu groups are left out even when the link row still exists.
        productDto.MenuGroups = await ctx.ProductMenuGroups.AsNoTracking()
            .Where(pmg => pmg.ProductId == id && pmg.OrganizationId == organizationId && !pmg.MenuGroup.Deleted)
            .Select(g => new MenuGroupKeyValueDto()
            {
                Id = g.MenuGroup.Id, Name = g.MenuGroup.Name, DisplayOrder = g.MenuGroup.DisplayOrder,
            }).ToListAsync();

        // Deleted feature groups are excluded, and so are deleted features within the groups that
        // remain.
        productDto.FeatureGroups = await ctx.ProductFeatureGroups.AsNoTracking()
            .Where(y => y.ProductId == id && !y.FeatureGroup.Deleted).Select(g => new FeatureGroupForProductDto()
            {
                Id = g.FeatureGroup.Id,
                Name = g.FeatureGroup.Name,
                DisplayOrder = g.FeatureGroup.DisplayOrder,
                MaxSelectCount = g.FeatureGroup.MaxSelectCount!.Value,
                MultipleSelect = g.FeatureGroup.MultipleSelect!.Value,
                Features = g.FeatureGroup.Features.Where(t => !t.Feature.Deleted).Select(f => new
                    FeatureForProductDto()
                    {
                        Id = f.Feature.Id,
                        Name = f.Feature.Name,
                        DisplayOrder = f.Feature.DisplayOrder,
                        AdditionalPrice = f.Feature.AdditionalPrice!.Value,
                        CurrencyUnit = new CurrencyUnitDto()
                        {
                            Id = f.Feature.CurrencyUnit!.Id,
                            Name = f.Feature.CurrencyUnit.Name,
                            Code = f.Feature.CurrencyUnit.Code,
                        }
                    }).ToList()
            }).ToListAsync();

        // Only active, non-deleted servings are listed.
        productDto.Servings = await ctx.Servings.AsNoTracking()
            .Where(ps => ps.ProductId == id && !ps.Deleted && ps.Active)
            .Select(y => new ServingForProductDto()
            {
                Id = y.Id,
                ServingType = new ServingTypeKeyValueDto()
                {
                    Id = y.ServingType!.Id,
                    Name = y.ServingType.Name,
                    SystemDefined = y.ServingType.SystemDefined
                },
                Barcode = y.Barcode,
                Price = y.Price,
                Value = y.Value,
                DisplayOrder = y.DisplayOrder,
                Default = y.Default,
                MeasureUnits = new List<ServingMeasureUnitDto>
                {
                    new()
                    {
                        // Every serving reports exactly one measure unit, built from the product's
                        // stock measure unit with factor 1 and divisor 1, and marked as default.
                        Default = true,
                        Factor = 1,
                        Divisor = 1,
                        MeasureUnit = new MeasureUnitKeyValueDto()
                        {
                            Id = y.Product!.StockMeasureUnit!.Id,
                            Name = y.Product.StockMeasureUnit.Name
                        },
                    }
                },
                CurrencyUnit = new CurrencyUnitDto()
                {
                    Id = y.CurrencyUnit!.Id,
                    Name = y.CurrencyUnit.Name,
                    Code = y.CurrencyUnit.Code
                }
            }).ToListAsync();

        result.Data = productDto;
        ProcessCheckManager.CheckGetError(result.Data);

        return result;
    }

    /// <summary>
    /// Creates a product and all its links in one transaction, then returns the detail view loaded
    /// afresh.
    /// </summary>
    public async Task<ServiceResult<ProductDetailDto>> AddAsync(
        ProductCreateDto data
        , int organizationId = 0)
    {
        await using var context = _factory.CreateDbContext();
        var transactionWrapper = context.BeginTransactionWrapper();
        ServiceResult<Product> result;
        try
        {
            result = await _AddAsync(data, organizationId, context);
            await transactionWrapper.CommitAsync();
        }
        catch (Exception e)
        {
            Log.Error(e, "Can not create product");
            await transactionWrapper.RollbackAsync();
            // Rethrowing after rollback lets the caller see the original exception, and nothing is
            // committed.
            throw;
        }

        // The reload happens after commit in a new context through GetAsync, so the returned
        // detail reflects what was actually saved.
        return await GetAsync(result.Data!.Id, organizationId);
    }

    /// <summary>
    /// Does the insert work for AddAsync and requires a context that already has a transaction
    /// open. Order matters: the product must be saved first so its generated id exists before the
    /// serving and group links that reference it are added.
    /// </summary>
    private async Task<ServiceResult<Product>> _AddAsync(ProductCreateDto data, int organizationId = 0,
        PrisarelContext ctx = null)
    {
        ProcessCheckManager.CheckContextError(ctx);

        var result = new ServiceResult<Product>();
        // The record configuration is fetched before validation runs, so this call happens even
        // for invalid input.
        RecordConfigurationResult recordConfig = await _management.RecordConfigurationAsync(organizationId);

        ProcessCheckManager.CheckValidation(_validator.Validate<ProductCreateValidator>(data));

        #region Product Attributes

        // LanguageId is always the system language, whatever the input holds; both timestamps use
        // local time.
        Product product = new Product
        {
            Name = data.Name,
            LanguageId = AppConfig.SystemLanguageId,
            Info = data.Info,
            Active = data.Active,
            Favorite = data.Favorite,
            Deleted = false,
            ErpIntegrationKey = data.ErpIntegrationKey,
            CreateDate = DateTime.Now,
            UpdateDate = DateTime.Now,
            RecordScopeId = recordConfig.RecordScopeId,
            Clone = false,
            Synchronous = false,
            ReportGroupId = data.ReportGroupId,
            OrganizationId = organizationId,
            TaxDefinitionId = data.TaxDefinitionId,
            TrackStock = data.TrackStock,
            StockMeasureUnitId = data.StockMeasureUnitId,
            CriticalReportingStockQuantity = data.CriticalReportingStockQuantity
        };
        // A printer collection is created only when at least one printer id is given; null or
        // empty leaves Printers unset.
        if (data.PrinterIds?.Length > 0)
        {
            product.Printers = new List<ProductPrinter>();
            foreach (var pid in data.PrinterIds)
            {
                product.Printers.Add(new ProductPrinter()
                {
                    PrinterId = pid
                });
            }
        }

        result.Data = await ctx.AddAsyncExt(product);
        ProcessCheckManager.CheckSaveError(result.Data);

        // MainId and DisplayOrder both copy the generated id, which needs a second save. For
        // example, a product saved as id 42 gets DisplayOrder 42 until PatchOrderDisplay changes
        // it.
        product.MainId = product.Id;
        product.DisplayOrder = product.Id;
        
        result.Data = await ctx.UpdateAsyncExt(product);

        ProcessCheckManager.CheckUpdateError(result.Data);

        #endregion

        #region Add Default Serving

        await _AddDefaultServingForProductAsync(product.Id, data.DefaultServing, organizationId, ctx);

        #endregion

        #region System Defined Default Feature Groups

        // Feature groups marked as system-defined defaults for the organization are attached to
        // every new product.
        int[] defaultFeatureGroupIds = await ctx.FeatureGroups.AsNoTracking()
            .Where(x => x.SystemDefinedDefault == true && x.OrganizationId == organizationId)
            .Select(x => x.Id).ToArrayAsync();

        if (defaultFeatureGroupIds.Length > 0)
        {
            await _productFeatureGroupService.ProductAddAsync(product.Id, organizationId, defaultFeatureGroupIds,
                ctx);
        }

        #endregion
        
        #region

        // Requested feature groups have the defaults removed first, to avoid linking a group
        // twice. For example, defaults [3, 5] and request [5, 7] add only [7]; Except also drops
        // repeated ids within the request.
        if (data.FeatureGroupIds?.Length > 0)
        {
            await _productFeatureGroupService.ProductAddAsync(product.Id, organizationId,
                data.FeatureGroupIds.Except(defaultFeatureGroupIds).ToArray(), ctx);
        }
        
        #endregion

        #region

        if (data.MenuGroupIds?.Length > 0)
        {
            // The menu-group service reports failure as false rather than throwing, so the failure
            // is turned into an exception here; AddAsync's catch then rolls back the product as
            // well.
            bool result1 =
                await _productMenuGroupService.ProductAddAsync(product.Id, organizationId, data.MenuGroupIds, ctx);
            if (!result1)
            {
                ProcessCheckManager.ThrowSaveException();
            }
        }

        #endregion

        result.Data = product;
        return result;
    }

    

    /// <summary>
    /// Turns the create request's default serving into a full serving record, always active and
    /// default, and inserts it through the serving service on the caller's context.
    /// </summary>
    private async Task _AddDefaultServingForProductAsync(int productId, ServingDefaultCreateDto serving,
        int organizationId, PrisarelContext context = null)
    {
        ServingCreateDto servingData = new ServingCreateDto()
        {
            ServingTypeId = serving.ServingTypeId,
            Price = serving.Price,
            Value = serving.Value,
            Barcode = serving.Barcode,
            Active = true,
            Default = true,
            ProductId = productId
        };

        await _servingService.AddInternalAsync(servingData, organizationId, context);
    }

    /// <summary>
    /// Replaces a product's editable fields, printers, feature groups and menu groups in one
    /// transaction, then returns the reloaded detail.
    /// </summary>
    public async Task<ServiceResult<ProductDetailDto>> UpdateAsync(
        int productId,
        ProductUpdateDto data,
        int organizationId = 0)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        ProcessCheckManager.CheckIdError(productId);

        await using var context = _factory.CreateDbContext();

        var result = new ServiceResult<Product>();
        var transactionWrapper = context.BeginTransactionWrapper();
        try
        {
            // Validation runs inside the try, so a validation failure is logged and rolled back
            // like any other error.
            ProcessCheckManager.CheckValidation(_validator.Validate<ProductUpdateValidator>(data));

            // Printers are loaded along with the product so that the replacement below acts on the
            // existing collection.
            Product product = await context.GetAsync<Product>(productId, new[] { nameof(Product.Printers) }, false, null);
            ProcessCheckManager.CheckGetError(product);

            // A product from another organization is reported as not found rather than revealed.
            if (product.OrganizationId != organizationId)
            {
                ProcessCheckManager.BuildExceptionAndThrow(ErrorTypeEnum.ProductNotFound);
            }

            #region Product Attributes

            product.Name = data.Name;
            product.LanguageId = data.LanguageId;
            product.ReportGroupId = data.ReportGroupId;
            product.Favorite = data.Favorite;
            product.ErpIntegrationKey = data.ErpIntegrationKey;
            product.UpdateDate = DateTime.Now;
            product.Active = data.Active;
            product.Info = data.Info;
            product.TaxDefinitionId = data.TaxDefinitionId;
            product.TrackStock = data.TrackStock;
            product.CriticalReportingStockQuantity = data.CriticalReportingStockQuantity;
            product.StockMeasureUnitId = data.StockMeasureUnitId;

            // The printer list is rebuilt wholesale from the request; any printer left out of
            // PrinterIds is unlinked.
            product.Printers = data.PrinterIds.Select(pid => new ProductPrinter() { PrinterId = pid }).ToList();

            #endregion

            #region Update Feature Groups

            // Feature-group and menu-group links are updated through the same context before the
            // product itself is saved, all within the open transaction.
            await _productFeatureGroupService.ProductUpdateAsync(product.Id, organizationId, data.FeatureGroupIds, context);

            #endregion

            await _productMenuGroupService.ProductUpdateAsync(productId, organizationId, data.MenuGroupIds, context);

            result.Data = await context.UpdateAsyncExt(product);
            ProcessCheckManager.CheckUpdateError(result.Data);
            await transactionWrapper.CommitAsync();
        }
        catch (Exception e)
        {
            Log.Error(e, "Can not update product");
            await transactionWrapper.RollbackAsync();
            throw;
        }

        // As in AddAsync, the detail is reloaded through GetAsync in a new context after commit.
        return await GetAsync(result.Data!.Id, organizationId);
    }

    /// <summary>
    /// Applies only the flags present in prm; a null field leaves the current value unchanged.
    /// Setting Deleted to false can restore a soft-deleted product. The tracked entity is returned
    /// rather than a detail DTO.
    /// </summary>
    public async Task<ServiceResult<Product>> PatchAsync(int id, ProductPatchParams prm, int organizationId = 0)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        ProcessCheckManager.CheckIdError(id);

        await using var context = _factory.CreateDbContext();

        var result = new ServiceResult<Product>();

        Product product = await context.GetAsync<Product>(id, null, true, null);
        ProcessCheckManager.CheckGetError(product, ErrorTypeEnum.ProductNotFound);

        if (product is not null && product.OrganizationId != organizationId)
        {
            ProcessCheckManager.BuildExceptionAndThrow(ErrorTypeEnum.ProductNotFound);
        }

        if (prm.Deleted is not null)
        {
            product.Deleted = prm.Deleted.Value;
        }

        if (prm.Active is not null)
        {
            product.Active = prm.Active.Value;
        }

        if (prm.Favorite.HasValue)
        {
            product.Favorite = prm.Favorite.Value;
        }

        if (prm.TrackStock.HasValue)
        {
            product.TrackStock = prm.TrackStock.Value;
        }

        // This update path also records what changed, unlike the plain update used by UpdateAsync.
        result.Data = await context.UpdateAndLogChangesAsync(product);

        ProcessCheckManager.CheckUpdateError(result.Data);

        return result;
    }


    /// <summary>
    /// Soft-deletes a product by id and records the change; the returned result carries no Data.
    /// </summary>
    public async Task<ServiceResult<Product>> DeleteAsync(int id)
    {
        ProcessCheckManager.CheckIdError(id);

        await using var context = _factory.CreateDbContext();

        var result = new ServiceResult<Product>();

        Product product = await context.GetAsync<Product>(id, null, false, null);

        ProcessCheckManager.CheckGetError(product);

        // Soft deletion keeps the row, so GetAsync and the list methods filtering on Deleted stop
        // returning it.
        var isDeleted = await context.SoftDeleteAndLogChangesAsync(product);
        ProcessCheckManager.CheckDeleteError(isDeleted);

        return result;
    }
}
