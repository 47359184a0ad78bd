/*
 * Summarises stock receipt items for one organization into one row per product, material and
 * measure unit, with summed quantities and price, and attaches the list of stock receipt types as
 * extra data. The receipt id filter always applies, while each other filter field narrows the
 * query only when it has a value.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Serilog;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services
{
    public partial class ReportService
    {
        /// <summary>
        /// The organization id comes as its own argument rather than from the filter, so every
        /// query is scoped to that organization.
        /// </summary>
        public async Task<ServiceResult<object>> ProductSummary(StockReceiptSummaryFilterDto filter, int organizationId)
        {
            // The context lives for this call only; the query is fully materialised by ToListAsync
            // before disposal at method end.
            await using var _db = _factory.CreateDbContext();

            // Each optional condition has the form "HasValue == false || match", so an unset field
            // makes the predicate true and drops out. Grouping is done in the database: for
            // example, two items for product 5 in unit 2 with quantities 3 and 4 become one row
            // with Quantity 7.
            var items = await _db.StockReceiptItems
                .Where(items => items.StockReceipt.OrganizationId == organizationId)
                .Where(items => items.StockReceiptId == filter.StockReceiptId)
                .Where(x => filter.EndOfDayId.HasValue == false || x.StockReceipt.EndOfDayId == filter.EndOfDayId)
                .Where(x => filter.ProductId.HasValue == false || x.ProductId == filter.ProductId)
                .Where(x => filter.MaterialId.HasValue == false || x.MaterialId == filter.MaterialId)
                .Where(x => filter.StockMeasureUnitId.HasValue == false || x.StockMeasureUnitId == filter.StockMeasureUnitId)
                .Where(x => filter.StockReceiptType.HasValue == false || x.StockReceipt.StockReceiptType == filter.StockReceiptType)
                .Where(x => filter.TranDateStart.HasValue == false || x.StockReceipt.TranDate >= filter.TranDateStart)
                .Where(x => filter.TranDateEnd.HasValue == false || x.StockReceipt.TranDate <= filter.TranDateEnd)
                .Where(x => filter.CreatedOnStart.HasValue == false || x.StockReceipt.CreatedOn >= filter.CreatedOnStart)
                .Where(x => filter.CreatedOnEnd.HasValue == false || x.StockReceipt.CreatedOn <= filter.CreatedOnEnd)
                .GroupBy(g => new { g.ProductId, ProductName = g.Product.Name, g.MaterialId, MaterialName = g.Material.Name, StockMeasureUnitId = g.StockMeasureUnit.Id, StockMeasureUnitName = g.StockMeasureUnit.Name })
                .Select(
                     g => new
                     {
                         ProductId = g.Key.ProductId,
                         ProductName = g.Key.ProductName,
                         MaterialId = g.Key.MaterialId,
                         MaterialName = g.Key.MaterialName,
                         StockMeasureUnitId = g.Key.StockMeasureUnitId,
                         StockMeasureUnitName = g.Key.StockMeasureUnitName,
                         Quantity = g.Sum(x => x.Quantity),
                         QuantityTran = g.Sum(x => x.QuantityTran),
                         CurrentQuantity = g.Sum(x => x.CurrentQuantity),
                         TotalPrice = g.Sum(x => x.TotalPrice),
                     }
                ).ToListAsync();
            // The anonymous rows are returned as object, so callers see their shape only after
            // serialisation.
            var res2 = new ServiceResult<object>(items);
            // Pairs each StockReceiptTypes name with the enum value whose ToString equals it.
            res2.ExtraData = new
            {
                StockReceiptTypes = Enum.GetNames<StockReceiptTypes>().Select(en => new
                {
                    Id = Enum.GetValues<StockReceiptTypes>().FirstOrDefault(x => x.ToString() == en),
                    Name = en
                })
            };

            return res2;
        }
    }
}
