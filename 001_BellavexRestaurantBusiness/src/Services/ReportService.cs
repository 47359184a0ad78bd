using System.Data;
using AutoMapper.Execution;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Business.Services.Stock;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using static Bellavex.Restaurant.Business.Helpers.Constants;

namespace Bellavex.Restaurant.Business.Services;

/// <summary>
/// Builds the order and stock reports for one organisation. Every order query here excludes deleted
/// orders and restricts to the given organisation id. Each method opens and disposes its own
/// context.
/// </summary>
public partial class ReportService
{
    private readonly DbContextFactory _factory;
    private readonly ReportQuery _querySchema;
    private readonly EndOfDayService _endOfDayService;

    public ReportService(DbContextFactory factory, ReportQuery querySchema, EndOfDayService endOfDayService)
    {
        _factory = factory;
        _querySchema = querySchema;
        _endOfDayService = endOfDayService;
    }

    /// <summary>
    /// Totals the organisation's orders by payment, after the optional open-day limit and the
    /// caller's filters.
    /// </summary>
    public async Task<ServiceListResult<SumOrderPaymentSummaryDto>> SumOrderPaymentSummary(SumReportParams prm, int organizationId)
    {
        await using var context = _factory.CreateDbContext();
        var result = new ServiceListResult<SumOrderPaymentSummaryDto>();

        var query = context.Orders.Where(x => x.Deleted == false).Where(x => x.OrganizationId == organizationId);
        // The open-day restriction goes on before the caller's filters, so both apply together as
        // AND conditions.
        query = await FilterOpenEndOfDay(query, prm, organizationId);
        query = _querySchema.Filter(query, prm);
        var data = _querySchema.SumOrderPaymentSummary(query);
        result.Data = await data.ToListAsync();

        return result;
    }

    /// <summary>
    /// Totals the orders of one end-of-day record per order status, with each order type's sum and count.
    /// </summary>
    public async Task<ServiceListResult<SumOrderTypePaymentDto>> SumOrderTypePayment(int endOfDayId, int organizationId,
        int? orderStatusId = null)
    {
        return await GetSumOrderPaymentStatusByOrderTypeAsync(organizationId, endOfDayId, orderStatusId);
        // Another code base's model (OrderTypes.OrderTypeName, Orders.OrderSum, one row per order type); its rows do not fit SumOrderTypePaymentDto.
#if FOREIGN_CODE
        string condition = (!orderStatusId.HasValue || orderStatusId == 0) ? "is" : "is not";
        var data = await _factory.ExecuteText(@$"
SELECT
  Ord.OrderTypeId,
  ot.OrderTypeName,
  ot.OrderTypeName as Name,
  SUM(Ord.OrderSum) AS OrderSum,
  COUNT(Ord.Id) AS OrderCount
FROM
  Orders Ord
LEFT JOIN
  OrderTypes ot
  ON Ord.OrderTypeId = ot.Id
WHERE
  Ord.Deleted = 'false'
  AND Ord.OrganizationId = {organizationId}
  AND Ord.EndOfDayId = {endOfDayId}
  AND Ord.OrderStatusId {condition} Null
GROUP BY
  Ord.OrderTypeId, ot.OrderTypeName
ORDER BY
  Ord.OrderTypeId
", new (string, object?)[]
        {
            ("ord.OrderStatusId", orderStatusId)
        }).Map<SumOrderTypePaymentDto>();

        var groupedData = data;
        var result = new ServiceListResult<SumOrderTypePaymentDto>();
        // Count is set only when the mapped list is not null. Otherwise the result stays empty.
        if (groupedData != null)
        {
            result.Data = groupedData;
            result.TotalCount = groupedData.Count;
        }

        return result;
#endif
    }
    
    public async Task<ServiceResult<SumOrderProductSummaryDto>> SumOrderProductSummary(int endOfDayId, int organizationId)
    {
        var result = new ServiceResult<SumOrderProductSummaryDto>();
        // Only the first row of the result is used. With no rows, Data is null.
        var data = await _factory.ExecuteSql<SumOrderProductSummaryDto>(SumOrderProductSummarySql.GetSql(true), new (string, object?)[]
        {
            ("ord.EndOfDayId", endOfDayId),
            ("ord.OrganizationId", organizationId)
        });
        
        // FirstOrDefault leaves Data null when no row comes back.
        result.Data = data.FirstOrDefault();
        return result;
    }

    /// <summary>
    /// Totals table orders by payment, with the open-day limit and the caller's filters.
    /// </summary>
    public async Task<ServiceResult<List<SumTableOrderPaymentSummaryDto>>> SumTableOrderPaymentSummary(
        SumReportParams prm, int organizationId)
    {
        await using var context = _factory.CreateDbContext();
        var result = new ServiceResult<List<SumTableOrderPaymentSummaryDto>>();
        // Table reports count only orders that have a table and whose OrderSourceId is 1.
        var query = context.Orders.Where(x => x.Deleted == false).Where(x => x.OrganizationId == organizationId)
            .Where(x => x.TableId != null)
            .Where(x => x.OrderSourceId == 1);
        query = await FilterOpenEndOfDay(query, prm, organizationId);
        query = _querySchema.Filter(query, prm);
        var data = _querySchema.SumTableOrderPaymentSummary(query);
        result.Data = await data.ToListAsync();
        
        return result;
    }

    /// <summary>
    /// Totals table orders per table group, with the same restrictions as the per-table report.
    /// </summary>
    public async Task<ServiceResult<List<SumTableGroupOrderPaymentSummaryDto>>> SumTableGroupOrderPaymentSummary(
        SumReportParams prm, int organizationId)
    {
        await using var context = _factory.CreateDbContext();
        var result = new ServiceResult<List<SumTableGroupOrderPaymentSummaryDto>>();

        var query = context.Orders.Where(x => x.Deleted == false).Where(x => x.OrganizationId == organizationId)
            .Where(x => x.TableId != null)
            .Where(x => x.OrderSourceId == 1);
        query = await FilterOpenEndOfDay(query, prm, organizationId);
        query = _querySchema.Filter(query, prm);
        var data = _querySchema.SumTableGroupOrderPaymentSummary(query);
        result.Data = await data.ToListAsync();

        return result;
    }

    public async Task<ServiceResult<List<SumEmployeeOrderPaymentSummaryDto>>> SumEmployeeOrderPaymentSummary(
        SumReportParams prm, int organizationId)
    {
        await using var context = _factory.CreateDbContext();
        var result = new ServiceResult<List<SumEmployeeOrderPaymentSummaryDto>>();

        var query = context.Orders.Where(x => x.Deleted == false).Where(x => x.OrganizationId == organizationId);
        query = await FilterOpenEndOfDay(query, prm, organizationId);
        query = _querySchema.Filter(query, prm);
        var data = _querySchema.SumEmployeeOrderPaymentSummary(query);
        result.Data = await data.ToListAsync();

        return result;
    }

    public async Task<ServiceResult<List<SumCourierOrderPaymentSummaryDto>>> SumCourierOrderPaymentSummary(
        SumReportParams prm, int organizationId)
    {
        await using var context = _factory.CreateDbContext();
        var result = new ServiceResult<List<SumCourierOrderPaymentSummaryDto>>();

        var query = context.Orders.Where(x => x.Deleted == false).Where(x => x.OrganizationId == organizationId)
            .Where(x => x.CourierId != null)
            .Where(x => x.OrderTypeId == 2);
        query = await FilterOpenEndOfDay(query, prm, organizationId);
        query = _querySchema.Filter(query, prm);
        var data = _querySchema.SumCourierOrderPaymentSummary(query);
        result.Data = await data.ToListAsync();

        return result;
    }
    
    public async Task<ServiceResult<List<SumProductOrderPaymentSummaryDto>>> SumProductOrderPaymentSummary(int endOfDayId, int organizationId)
    {
        await using var context = _factory.CreateDbContext();
        var result = new ServiceResult<List<SumProductOrderPaymentSummaryDto>>();

        // Products are loaded into memory and grouped on the client. The grouping reads Status.Id
        // and Status.Status, so each product's Status must be present.
        var products = await context.Orders.Include(d => d.Products).ThenInclude(op => op.Status)
            .Where(x => x.Deleted == false).Where(x => x.OrganizationId == organizationId).Where(x => x.EndOfDayId == endOfDayId)
            .SelectMany(x => x.Products).Include(op => op.Status)
            .ToListAsync();

        var groupedData = products
            .GroupBy(x => new { x.ProductId, x.ProductName, StatusId = x.Status.Id, StatusName = x.Status.Status })
            .Select(g => new SumProductOrderPaymentSummaryDto
            {
                OrderProductStatusId = g.Key.StatusId,
                OrderProductStatusName = g.Key.StatusName,
                ProductId = g.Key.ProductId,
                ProductName = g.Key.ProductName,
                ProductCount = g.Count(),
                TotalPrice = g.Sum(d => d.Price)
            });

        result.Data = groupedData.ToList();
        return result;
    }

    /// <summary>
    /// Runs the group summary query for one end-of-day record and returns every row.
    /// </summary>
    public async Task<ServiceListResult<SumReportGroupOrderPaymentSummaryDto>> SumReportGroupOrderPaymentSummary(
        int endOfDayId, int organizationId)
    {
        var result = new ServiceListResult<SumReportGroupOrderPaymentSummaryDto>();
        var data = await _factory.ExecuteSql<SumReportGroupOrderPaymentSummaryDto>(SumReportGroupOrderPaymentSummarySql.GetSql(),
            new (string, object?)[]
            {
                ("ord.OrganizationId", organizationId),
                ("ord.EndOfDayId", endOfDayId),
            });
        result.Data = data;
        return result;
    }

    public async Task<ServiceResult<List<SumPaymentSummaryDto>>> SumPaymentSummary(SumReportParams prm,
        int organizationId)
    {
        await using var context = _factory.CreateDbContext();
        var result = new ServiceResult<List<SumPaymentSummaryDto>>();
        var query = context.Orders.Where(x => x.Deleted == false).Where(x => x.OrganizationId == organizationId);
        query = await FilterOpenEndOfDay(query, prm, organizationId);
        query = _querySchema.Filter(query, prm);
        var data = _querySchema.SumPaymentSummary(query, context);
        result.Data = await data.ToListAsync();

        return result;
    }

    /// <summary>
    /// Builds the named arguments for the payment method query from the parameters that are set.
    /// Optional filters are only added when they have a value.
    /// </summary>
    public async Task<ServiceResult<SumPaymentMethodSummaryDto>> SumPaymentMethodSummary(SumReportParams prm,
        int organizationId)
    {
        await using var context = _factory.CreateDbContext();
        var result = new ServiceResult<SumPaymentMethodSummaryDto>();
        var sql = SumPaymentMethodSummarySql.GetSql();
        var args = new[]
        {
            ("ord.OrganizationId", (object)organizationId),
            ("ord.CreatedOnly", (object)(prm.CreatedOnly ? 1 : 0))
        }.ToList();

        // Null status ids are replaced with an empty list. This keeps the IsNotAny and IsAny
        // checks below from working on null, and the replacement is written back into prm.
        prm.OrderStatusIds ??= new();
        if (prm.QueryOpenEndOfDay)
        {
            var lastEndOfDay = await _endOfDayService.GetStartDay(organizationId);
            args.Add(("ord.EndOfDayId", lastEndOfDay.Data.Id));
        }
        else if (prm.EndOfDayId.HasValue)
        {
            args.Add(("ord.EndOfDayId", prm.EndOfDayId.Value));
        }
        // With no status ids given, no status is asked for: every order has one, so asking for a null
        // status would match none.
        if (prm.OrderStatusIds.IsNotAny())
        {
            args.Add(("ord.OrderStatus_is_not_null", 1));
        }
        if (prm.OrganizationId.HasValue)
        {
            // This adds a further entry under the same name as the organisation argument built
            // above. The list then holds both values.
            args.Add(("ord.OrganizationId", prm.OrganizationId.Value));
        }
        if (prm.OrderSourceId.HasValue)
        {
            args.Add(("ord.OrderSourceId", prm.OrderSourceId.Value));
        }
        if (prm.OrderTypeId.HasValue)
        {
            args.Add(("ord.OrderTypeId", prm.OrderTypeId.Value));
        }
        if (prm.OrderStatusIds.IsAny())
        {
            // The ids are sent as one comma-separated string, so [3, 7] becomes "3,7".
            args.Add(("sm.SumOrderStatusIds", prm.OrderStatusIds.Join(",")));
        }
        if (prm.StartDate.HasValue)
        {
            // The key carries the comparison text itself rather than a bare column name.
            args.Add(("AND sm.OrderDateReadOnly >= ", prm.StartDate.Value));
        }
        if (prm.EndDate.HasValue)
        {
            args.Add(("AND sm.OrderDateReadOnly <= ", prm.EndDate.Value));
        }
        
        var executeResult = await _factory.ExecuteSql<SumPaymentMethodSummaryDto>(sql, args.ToArray());
        // With no row, Data stays null and is not replaced by a zeroed summary.
        result.Data = executeResult.FirstOrDefault();
        return result;
    }

    /// <summary>
    /// Only when QueryOpenEndOfDay is set, this narrows orders to the end-of-day record returned by
    /// GetStartDay. Otherwise the query comes back unchanged.
    /// </summary>
    private async Task<IQueryable<Order>> FilterOpenEndOfDay(IQueryable<Order> query, SumReportParams prm, int organizationId)
    {
        if (!prm.QueryOpenEndOfDay)
        {
            return query;
        }
        var lastEndOfDay = await _endOfDayService.GetStartDay(organizationId);
        // The lambda captures lastEndOfDay, and its Data.Id is read when the query is translated.
        // Data must therefore be non-null here.
        query = query.Where(x => x.EndOfDayId == lastEndOfDay.Data.Id);

        return query;
    }

    /// <summary>
    /// Summarises stock items matching the filters and adds the total stock price.
    /// </summary>
    public async Task<ServiceResult<object>> GetStockSummary(StockSummaryFilterDto filter, int organizationId)
    {
        var result = new ServiceResult<object>();
        var sql = StockSummarySql.GetSql();
        var args = new[]
        {
            ("Ds.OrganizationId", (object)organizationId)
        }.ToList();

        if (filter.StartDate.HasValue)
        {
            args.Add(("AND si.CreatedOn >= ", (object)filter.StartDate.Value));
        }
        
        if (filter.EndDate.HasValue)
        {
            args.Add(("AND si.CreatedOn <= ", (object)filter.EndDate.Value));
        }

        if (filter.ReceiptType.IsAny())
        {
            // Multi-valued filters are passed as a single comma-joined string, as with the status
            // ids.
            args.Add(("Ds.ReceiptType", filter.ReceiptType.Join(",")));
        }
        
        if (filter.Search.IsNotEmpty())
        {
            // The same contains-pattern is supplied for five columns, so "ab" becomes "%ab%" under
            // each key.
            args.Add(("Ds.ReceiptNo", $"%{filter.Search}%"));
            args.Add(("Ds.Name", $"%{filter.Search}%"));
            args.Add(("Ds.Barcode", $"%{filter.Search}%"));
            args.Add(("Ds.Ingredient", $"%{filter.Search}%"));
            args.Add(("Ds.Code", $"%{filter.Search}%"));
        }
        
        if (filter.StockId.IsAny())
        {
            args.Add(("Ds.StockId", filter.StockId.Join(",")));
        }
        
        if (filter.ProductId.IsAny())
        {
            args.Add(("Ds.ProductId", filter.ProductId.Join(",")));
        }
        
        if (filter.Barcode.IsAny())
        {
            args.Add(("Ds.Barcode", filter.Barcode.Join(",")));
        }
        
        if (filter.Ingredient.IsAny())
        {
            args.Add(("Ds.Ingredient", filter.Ingredient.Join(",")));
        }
        
        if (filter.Code.IsAny())
        {
            args.Add(("Ds.Code", filter.Code.Join(",")));
        }
        
        var data = await _factory.ExecuteSql<StockSummaryDto>(sql, args.ToArray());
        // The total is computed in memory over the rows actually returned, and an empty result
        // gives 0.
        var sumStockPrice = data.Sum(x => x.StockPrice);
        // The rows and their total are returned together as an anonymous object, which is why the
        // method's result type is object.
        result.Data = new { Data = data, Sum = new { StockPrice = sumStockPrice } };
        return result;
    }
    
    /// <summary>
    /// Summarises stock receipts by date range and receipt number search, with their total stock
    /// price.
    /// </summary>
    public async Task<ServiceResult<object>> GetStockReceiptSummary(StockReceiptSummaryFilterDto filter, int organizationId)
    {
        var result = new ServiceResult<object>();
        var sql = StockReceiptSummarySql.GetSql();
        var args = new[]
        {
            ("Dsr.OrganizationId", (object)organizationId)
        }.ToList();

        if (filter.StartDate.HasValue)
        {
            args.Add(("AND Dsr.ReceiptDate >= ", (object)filter.StartDate.Value));
        }
        
        if (filter.EndDate.HasValue)
        {
            args.Add(("AND Dsr.ReceiptDate <= ", (object)filter.EndDate.Value));
        }
        
        if (filter.Search.IsNotEmpty())
        {
            args.Add(("Dsr.ReceiptNo", $"%{filter.Search}%"));
        }
        
        var data = await _factory.ExecuteSql<StockReceiptSummaryDto>(sql, args.ToArray());
        // This sums the receipt rows returned for the given filters, and an empty result gives 0.
        var sumStockPrice = data.Sum(x => x.StockPrice);
        result.Data = new { Data = data, Sum = new { StockPrice = sumStockPrice } };
        return result;
    }
}
