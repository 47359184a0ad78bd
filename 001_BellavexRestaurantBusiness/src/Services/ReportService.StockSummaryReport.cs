/*
 * Builds a per-item stock summary for one organization. Stock transactions are narrowed by the
 * optional criteria in the filter, then grouped by product, material and stock measure unit, and
 * their quantity and total price are summed. The rows are returned in a ServiceResult, and the
 * names of the stock transaction types are attached as extra data.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Bellavex.Restaurant.Business.Services
{
    public partial class ReportService
    {
        /// <summary>
        /// Each nullable criterion is ignored when it has no value, and the product list is ignored
        /// when IsNotAny() is true for it. Start and end dates are inclusive, so a transaction
        /// dated exactly on either bound is kept.
        /// </summary>
        public async Task<ServiceResult<object>> GetStockSummaryReport(int organizationId, StockSummaryFilterDto filter)
        {
            // A fresh context comes from the factory on every call. It is disposed when the method
            // returns, after ToListAsync has finished.
            await using var context = _factory.CreateDbContext();
            // There is one result row per distinct key. The names and critical quantities in the
            // key come from the same product or material, so they do not split its rows. For
            // example, three transactions of one product in one unit, with quantities 4, 1 and 3,
            // produce a single row with Quantity 8.
            return new ServiceResult<object>(await context.StockTransactions.Include(x => x.Product).Include(x => x.Material)
                .Where(stockTran => stockTran.OrganizationId == organizationId)
                .Where(stockTran => !filter.EndOfDayId.HasValue || stockTran.EndOfDayId == filter.EndOfDayId)
                .Where(stockTran => filter.ProductId.IsNotAny() || filter.ProductId.Contains(stockTran.ProductId.Value))
                .Where(stockTran => !filter.MaterialId.HasValue || stockTran.MaterialId == filter.MaterialId)
                .Where(stockTran => !filter.StockMeasureUnitId.HasValue || stockTran.StockMeasureUnitId == filter.StockMeasureUnitId)
                .Where(stockTran => !filter.StockTransactionType.HasValue || stockTran.StockTransactionType == filter.StockTransactionType)
                .Where(stockTran => !filter.TranDateStart.HasValue || stockTran.TranDate >= filter.TranDateStart)
                .Where(stockTran => !filter.TranDateEnd.HasValue || stockTran.TranDate <= filter.TranDateEnd)
                .Where(stockTran => !filter.CreatedOnStart.HasValue || stockTran.CreatedOn >= filter.CreatedOnStart)
                .Where(stockTran => !filter.CreatedOnEnd.HasValue || stockTran.CreatedOn <= filter.CreatedOnEnd)
                .GroupBy(stockTran => new
                {
                    stockTran.ProductId,
                    ProductName = stockTran.Product.Name,
                    ProductCriticalReportingStockQuantity = stockTran.Product.CriticalReportingStockQuantity,
                    stockTran.MaterialId,
                    MaterialName = stockTran.Material.Name,
                    MaterialCriticalReportingStockQuantity = stockTran.Material.CriticalReportingStockQuantity,
                    StockMeasureUnitId = stockTran.StockMeasureUnit.Id,
                    StockMeasureUnitName = stockTran.StockMeasureUnit.Name
                })
                .Select(g => new
                {
                    g.Key.ProductId,
                    g.Key.ProductName,
                    g.Key.ProductCriticalReportingStockQuantity,
                    g.Key.MaterialId,
                    g.Key.MaterialName,
                    g.Key.MaterialCriticalReportingStockQuantity,
                    g.Key.StockMeasureUnitId,
                    g.Key.StockMeasureUnitName,
                    Quantity = g.Sum(x => x.Quantity),
                    TotalPrice = g.Sum(x => x.TotalPrice)
                })
                .ToListAsync())
            {
                // Each enum name is paired with the member whose ToString() matches it, so the
                // list holds one value and name pair per member.
                ExtraData = new
                {
                    StockTransactionTypeList = Enum.GetNames(typeof(StockTransactionTypes)).Select(en => new KeyValuePair<StockTransactionTypes, string>(Enum.GetValues<StockTransactionTypes>().FirstOrDefault(x => x.ToString() == en), en)),
                }
            };
        }
    }
}
