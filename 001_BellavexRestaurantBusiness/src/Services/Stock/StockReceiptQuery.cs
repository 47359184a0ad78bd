/*
 * Builds Entity Framework Core queries for stock receipts and their items. ApplyFilter narrows a
 * receipt query, and Select turns a receipt or item query into DTO projections. ToListAsync and
 * GetFirstOrDefaultAsync run those projections. Because every step composes the IQueryable it is
 * given, filtering, joins and projection run as one database query. The class keeps no state
 * between calls.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Bellavex.Restaurant.Business.Services.Stock
{
    internal class StockReceiptQuery
    {
        /// <summary>
        /// Runs the receipt projection and returns the first row, or null when nothing matches. No
        /// ordering is added here, so which row is first depends on the query passed in.
        /// </summary>
        internal async Task<StockReceiptDto> GetFirstOrDefaultAsync(IQueryable<StockReceipt> qry)
        {
            return await Select(qry)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Materialises every matching receipt; an empty query gives an empty list, not null.
        /// </summary>
        internal async Task<List<StockReceiptDto>> ToListAsync(IQueryable<StockReceipt> qry)
        {
            return await Select(qry)
                .ToListAsync();
        }

        /// <summary>
        /// Returns a deferred query, so callers can still add ordering or paging before it runs.
        /// User names are read through the CreatedByUser and UpdatedByUser navigations, and a
        /// receipt with no updating user gets null in the UpdatedBy name fields.
        /// </summary>
        internal IQueryable<StockReceiptDto> Select(IQueryable<StockReceipt> qry)
        {
            return qry
                .Include(x => x.CreatedByUser)
                .Include(x => x.UpdatedByUser)
                .Select(x => new StockReceiptDto()
                {
                    Id = x.Id,
                    Description = x.Description,
                    StockReceiptType = x.StockReceiptType,
                    StockReceiptTypeName = x.StockReceiptType.ToString(),
                    EndOfDayId = x.EndOfDayId,
                    TranDate = x.TranDate,
                    CreatedByUserId = x.CreatedByUserId,
                    CreatedByUserName = x.CreatedByUser.Name,
                    CreatedByUserLastName = x.CreatedByUser.LastName,
                    CreatedOn = x.CreatedOn,
                    IsProcessed = x.IsProcessed,
                    UpdatedByUserId = x.UpdatedByUserId,
                    UpdatedByUserName = x.UpdatedByUser.Name,
                    UpdatedByUserLastName = x.UpdatedByUser.LastName,
                    UpdatedOn = x.UpdatedOn,
                });
        }

        /// <summary>
        /// Overload for item queries; returns the first projected item, or null when none match.
        /// </summary>
        internal async Task<StockReceiptItemDto> GetFirstOrDefaultAsync(IQueryable<StockReceiptItem> qry)
        {
            return await Select(qry)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Materialises all matching items; an empty query yields an empty list.
        /// </summary>
        internal async Task<List<StockReceiptItemDto>> ToListAsync(IQueryable<StockReceiptItem> qry)
        {
            return await Select(qry)
                .ToListAsync();
        }

        /// <summary>
        /// Flattens each item with its parent receipt's date and description and the names of its
        /// product, material and measure unit, all read through navigations in the same query. When
        /// ProductId or MaterialId is null, the matching name comes back null.
        /// </summary>
        internal IQueryable<StockReceiptItemDto> Select(IQueryable<StockReceiptItem> qry)
        {
            return qry
                .Select(x => new StockReceiptItemDto()
                {
                    Id = x.Id,
                    StockReceiptId = x.StockReceiptId,
                    StockReceiptTranDate = x.StockReceipt.TranDate,
                    StockReceiptDescription = x.StockReceipt.Description,
                    ProductId = x.ProductId,
                    ProductName = x.Product.Name,
                    MaterialId = x.MaterialId,
                    MaterialName = x.Material.Name,
                    StockMeasureUnitId = x.StockMeasureUnitId,
                    StockMeasureUnitName = x.StockMeasureUnit.Name,
                    UnitPrice = x.UnitPrice,
                    Quantity = x.Quantity,
                    CurrentQuantity = x.CurrentQuantity,
                    QuantityTran = x.QuantityTran,
                    TotalPrice = x.TotalPrice,
                    CurrencyTotalPrice = x.CurrencyTotalPrice,
                    OrganizationCurrencyExchangeRate = x.OrganizationCurrencyExchangeRate
                });
        }

        /// <summary>
        /// Each WhereIf gets a test for whether a filter value is set, together with the predicate
        /// to apply for it. The predicates are chained, so all set conditions must hold. For
        /// example, IsProcessed = false with CreatedByUserId = 5 keeps only unprocessed receipts
        /// created by user 5. The Start/End pairs use &gt;= and &lt;=, so both bounds are
        /// inclusive. The ProcessedOn and ProcessedByUserId criteria are checked against UpdatedOn
        /// and UpdatedByUserId. The filter itself must not be null, because its properties are read
        /// right away.
        /// </summary>
        internal IQueryable<StockReceipt> ApplyFilter(IQueryable<StockReceipt> qry, GetStockReceiptsFilter filter)
        {
            return qry
                .WhereIf(filter.Id.HasValue, x => x.Id == filter.Id.Value)
                .WhereIf(!string.IsNullOrEmpty(filter.Description), x => x.Description.Contains(filter.Description))
                .WhereIf(filter.StockReceiptType.HasValue, x => x.StockReceiptType == filter.StockReceiptType.Value)
                .WhereIf(filter.EndOfDayId.HasValue, x => x.EndOfDayId == filter.EndOfDayId.Value)
                .WhereIf(filter.TranDateStart.HasValue, x => x.TranDate >= filter.TranDateStart.Value)
                .WhereIf(filter.TranDateEnd.HasValue, x => x.TranDate <= filter.TranDateEnd.Value)
                .WhereIf(filter.ProcessedOnStart.HasValue, x => x.UpdatedOn >= filter.ProcessedOnStart.Value)
                .WhereIf(filter.ProcessedOnEnd.HasValue, x => x.UpdatedOn <= filter.ProcessedOnEnd.Value)
                .WhereIf(filter.CreatedOnStart.HasValue, x => x.CreatedOn >= filter.CreatedOnStart.Value)
                .WhereIf(filter.CreatedOnEnd.HasValue, x => x.CreatedOn <= filter.CreatedOnEnd.Value)
                .WhereIf(filter.CreatedByUserId.HasValue, x => x.CreatedByUserId == filter.CreatedByUserId.Value)
                .WhereIf(filter.ProcessedByUserId.HasValue, x => x.UpdatedByUserId == filter.ProcessedByUserId.Value)
                .WhereIf(filter.IsProcessed.HasValue, x => x.IsProcessed == filter.IsProcessed.Value);
        }
    }
}
