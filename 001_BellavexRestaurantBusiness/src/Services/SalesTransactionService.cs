/*
 * Builds and reads per-product sales summary rows for an organization. The two read methods each
 * open their own context from the factory, filter SalesTransactions and project them through
 * SalesTransactionQuery.SelectSummary. AddAsync instead works on a context supplied by the caller.
 * It gathers the order products of end-of-day orders, folds them into one SalesTransaction per
 * product, serving, currency and status, and hands the rows to AddRangeAsyncExt.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services
{
    public class SalesTransactionService
    {
        private readonly DbContextFactory _factory;
        /// <summary>
        /// Supplies the shared projection, so both read methods return DTOs of the same shape.
        /// </summary>
        private readonly SalesTransactionQuery _querySchema;

        public SalesTransactionService(
            DbContextFactory factory,
            SalesTransactionQuery querySchema)
        {
            _factory = factory;
            _querySchema = querySchema;
        }

        /// <summary>
        /// Filters only by organization, so rows from every end-of-day run are returned together.
        /// </summary>
        public async Task<ServiceResult<List<SalesTransactionDto>>> GetAllSummaryAsync(int organizationId, SalesTransactionGetAllParams prm)
        {
            // The context is disposed when the method returns, so the list must be materialised
            // before then.
            await using var context = _factory.CreateDbContext();

            var result = new ServiceResult<List<SalesTransactionDto>>();

            var d = context.SalesTransactions
                .Where(x => x.OrganizationId == organizationId)
                .AsQueryable();

            var selectedData = _querySchema.SelectSummary(d);

            result.Data = await selectedData
                .ToListAsync();

            // The list is handed to CheckGetAllError before returning; GetAllAsync skips this
            // step.
            ProcessCheckManager.CheckGetAllError(result.Data);
            return result;
        }

        public async Task<ServiceResult<List<SalesTransactionDto>>> GetAllAsync(int endOfDayId, int organizationId)
        {
            ProcessCheckManager.CheckIdError(endOfDayId);
            await using var context = _factory.CreateDbContext();

            var result = new ServiceResult<List<SalesTransactionDto>>();

            var d = context.SalesTransactions
                .Where(x => x.EndOfDayId == endOfDayId && x.OrganizationId == organizationId)
                .AsQueryable();

            var selectedData = _querySchema.SelectSummary(d);

            // Sorting is applied after projection, so it orders by the DTO's status and product
            // name fields.
            result.Data = await selectedData
                .OrderBy(x => x.OrderProductStatusId)
                .ThenBy(x => x.ProductName)
                .ToListAsync();
            return result;
        }

        /// <summary>
        /// Uses the caller's context rather than one from the factory, and leaves its lifetime to
        /// the caller.
        /// </summary>
        public async Task AddAsync(PrisarelContext context, int endOfDayId, int organizationId)
        {
            ProcessCheckManager.CheckContextError(context);
            var result = new ServiceResult<SalesTransactionDto>();

            // Only orders with DoEndOfDay set are read. FeaturePrice is the sum of AdditionalPrice
            // over one order product's features.
            var productList = await context.OrderProducts
                .Include(z => z.Order)
                .Include(z => z.Product)
                .Include(z => z.Features)
                .Where(x => x.Order.EndOfDayId == endOfDayId)
                .Where(x => x.Order.OrganizationId == organizationId)
                .Where(x => x.Order.DoEndOfDay)
                .Select(w => new
                {
                    w.ProductId,
                    w.ProductName,
                    w.ServingId,
                    ServingTypeName = w.ServingName,
                    w.Price,
                    w.CurrencyUnitId,
                    ProductErpIntegrationKey = w.Product.ErpIntegrationKey,
                    FeaturePrice = w.Features.Sum(f => f.AdditionalPrice),
                    OrderProductStatusEnum = w.StatusEnum
                }).ToListAsync();

            // Grouping runs in memory after ToListAsync. Price is not in the key, so one product
            // sold at different prices folds into one row. For example, lattes at 4.00 with 0.50
            // of features, 4.00 with none and 4.50 with none give Count 3, TotalProductPrice 12.50
            // and TotalFeaturePrice 0.50. Status is in the key, so the same product in two
            // statuses yields two rows.
            var groupProductList = productList
                .GroupBy(g => new
                {
                    g.ProductId,
                    g.ProductName,
                    g.ServingId,
                    g.ServingTypeName,
                    g.ProductErpIntegrationKey,
                    g.CurrencyUnitId,
                    g.OrderProductStatusEnum
                })
                .Select(y => new
                {
                    y.Key.ProductId,
                    y.Key.ProductName,
                    y.Key.OrderProductStatusEnum,
                    y.Key.ServingId,
                    y.Key.ServingTypeName,
                    y.Key.ProductErpIntegrationKey,
                    TotalProductPrice = y.Sum(w => w.Price),
                    y.Key.CurrencyUnitId,
                    TotalFeaturePrice = y.Sum(w => w.FeaturePrice),
                    Count = y.Count()
                })
                .ToList();

            // TotalPrice adds both sums, for example 12.50 + 0.50 = 13.00. CreateDate is local
            // time, read once per row.
            var entities = groupProductList.Select(t => new SalesTransaction
            {
                ProductId = t.ProductId,
                ProductName = t.ProductName,
                ServingId = t.ServingId,
                ServingTypeName = t.ServingTypeName,
                ProductCount = t.Count,
                CurrencyUnitId = t.CurrencyUnitId,
                TotalFeaturePrice = t.TotalFeaturePrice,
                ProductErpIntegrationKey = t.ProductErpIntegrationKey,
                TotalProductPrice = t.TotalProductPrice,
                TotalPrice = t.TotalProductPrice + t.TotalFeaturePrice,
                OrderStatusEnum = t.OrderProductStatusEnum,
                EndOfDayId = endOfDayId,
                OrganizationId = organizationId,
                CreateDate = DateTime.Now
            }).ToList();

            // The rows are only added through the extension here; this method makes no save call
            // of its own.
            await context.AddRangeAsyncExt(entities);
        }
    }
}
