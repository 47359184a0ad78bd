/*
 * Builds report queries over orders: one method narrows an order query by report parameters, and
 * the others group orders and sum their money and count fields into summary DTOs. Every method
 * takes and returns an IQueryable, so nothing runs against the database until the caller
 * enumerates the result. The IQueryable<Order> that Filter returns can be passed straight into any
 * of the summary methods. The order summaries always split rows by order status, so a report shows
 * each status's totals separately. SumPaymentSummary instead joins orders to payment rows from the
 * given context.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services.Query;

/// <summary>
/// Holds no state; each method works only on the query and parameters passed in.
/// </summary>
public class ReportQuery
{
    /// <summary>
    /// Produces one row per end-of-day and order status pair, totalling prices, taxes, order count,
    /// chair count and cancelled and free product figures for that pair.
    /// </summary>
    public IQueryable<SumOrderPaymentSummaryDto> SumOrderPaymentSummary(IQueryable<Order> query, int organizationId = 0)
    {
        // Example: three orders in end-of-day 5, two paid and one cancelled, give two rows: one
        // for the paid status with TotalOrderCount 2 and one for the cancelled status with
        // TotalOrderCount 1.
        return query.GroupBy(order => new
            {
                EndOfDayId = order.EndOfDayId,
                OrderStatusId = order.OrderStatusId
            })
            .Select(x => new SumOrderPaymentSummaryDto()
            {
                EndOfDayId = x.Key.EndOfDayId,
                OrderStatusId = x.Key.OrderStatusId,
                OrderStatusName = ((OrderStatusEnums)x.Key.OrderStatusId).ToString(),
                SubTotalPrice = x.Sum(y => (decimal?)y.SubTotalPrice),
                SubDiscountPrice = x.Sum(y => (decimal?)y.SubDiscountPrice),
                TotalPaidPrice = x.Sum(y => (decimal?)y.TotalPaidPrice),
                TotalRound = x.Sum(y => (decimal?)y.TotalRound),
                TotalPrice = x.Sum(y => (decimal?)y.TotalPrice),
                ShippingPrice = x.Sum(y => (decimal?)y.ShippingPrice),
                TotalTaxAmount = x.Sum(y => (decimal?)y.TotalTaxAmount),
                TotalOrderCount = x.Count(),
                TotalChairCount = x.Sum(y => y.ChairCount ?? 0),
                CancelledProductCount = (int?)x.Sum(y => y.CancelledProductCount ?? 0),
                CancelledProductTotalPrice = (decimal?)x.Sum(y => y.CancelledProductTotalPrice ?? 0),
                FreeProductCount = (int?)x.Sum(y => y.FreeProductCount ?? 0),
                FreeProductTotalPrice = (decimal?)x.Sum(y => y.FreeProductTotalPrice ?? 0),
            });
    }

    /// <summary>
    /// Same totals as the order summary, but split by table and status; the chair count and the
    /// cancelled and free product figures are included, while TotalOrderCount is not set.
    /// </summary>
    public IQueryable<SumTableOrderPaymentSummaryDto> SumTableOrderPaymentSummary(IQueryable<Order> query,
        int organizationId = 0)
    {
        // The grouping key reaches the table and its group through navigation properties; these
        // Include calls name that same path.
        var query1 = query
            .Include(x => x.Table)
            .ThenInclude(x => x.TableGroup);

        // Names sit in the key next to ids, so a table that appears under two names yields two
        // rows. Example: table 7 with four paid orders and one cancelled order gives two rows.
        return query1.GroupBy(order => new
            {
                OrderStatusId = order.OrderStatusId,
                TableGroupId = order.Table.TableGroup.Id,
                TableGroupName = order.Table.TableGroup.Name,
                TableName = order.Table.Name,
                TableId = order.Table.Id,
            })
            .Select(x => new SumTableOrderPaymentSummaryDto()
            {
                TableGroupId = x.Key.TableGroupId,
                TableGroupName = x.Key.TableGroupName,
                TableId = x.Key.TableId,
                TableName = x.Key.TableName,
                OrderStatusId = x.Key.OrderStatusId,
                OrderStatusName = ((OrderStatusEnums)x.Key.OrderStatusId).ToString(),
                SubTotalPrice = x.Sum(z => z.SubTotalPrice),
                SubDiscountPrice = x.Sum(z => z.SubDiscountPrice),
                TotalPaidPrice = x.Sum(z => z.TotalPaidPrice),
                TotalRound = x.Sum(z => z.TotalRound),
                TotalPrice = x.Sum(z => z.TotalPrice),
                ShippingPrice = x.Sum(z => z.ShippingPrice),
                TotalTaxAmount = x.Sum(z => z.TotalTaxAmount),
                TotalChairCount = x.Sum(z => (Int32?)z.ChairCount ?? 0),
                CancelledProductCount = (int?)x.Sum(y => y.CancelledProductCount ?? 0),
                CancelledProductTotalPrice = (decimal?)x.Sum(y => y.CancelledProductTotalPrice ?? 0),
                FreeProductCount = (int?)x.Sum(y => y.FreeProductCount ?? 0),
                FreeProductTotalPrice = (decimal?)x.Sum(y => y.FreeProductTotalPrice ?? 0)
            });
    }

    /// <summary>
    /// Coarser than the table summary: all tables in one table group fold into one row per status.
    /// </summary>
    public IQueryable<SumTableGroupOrderPaymentSummaryDto> SumTableGroupOrderPaymentSummary(IQueryable<Order> query,
        int organizationId = 0)
    {
        var query1 = query
            .Include(x => x.Table)
            .ThenInclude(x => x.TableGroup);
        return query1.GroupBy(order => new
            {
                OrderStatusId = order.OrderStatusId,
                TableGroupId = order.Table.TableGroup.Id,
                TableGroupName = order.Table.TableGroup.Name,
            })
            .Select(x => new SumTableGroupOrderPaymentSummaryDto()
            {
                TableGroupId = x.Key.TableGroupId,
                TableGroupName = x.Key.TableGroupName,
                OrderStatusId = x.Key.OrderStatusId,
                OrderStatusName = ((OrderStatusEnums)x.Key.OrderStatusId).ToString(),
                SubTotalPrice = x.Sum(z => z.SubTotalPrice),
                SubDiscountPrice = x.Sum(z => z.SubDiscountPrice),
                TotalPaidPrice = x.Sum(z => z.TotalPaidPrice),
                TotalRound = x.Sum(z => z.TotalRound),
                TotalPrice = x.Sum(z => z.TotalPrice),
                ShippingPrice = x.Sum(z => z.ShippingPrice),
                TotalTaxAmount = x.Sum(z => z.TotalTaxAmount),
                TotalChairCount = x.Sum(z => z.ChairCount ?? 0),
                CancelledProductCount = (int?)x.Sum(y => y.CancelledProductCount ?? 0),
                CancelledProductTotalPrice = (decimal?)x.Sum(y => y.CancelledProductTotalPrice ?? 0),
                FreeProductCount = (int?)x.Sum(y => y.FreeProductCount ?? 0),
                FreeProductTotalPrice = (decimal?)x.Sum(y => y.FreeProductTotalPrice ?? 0)
            });
    }

    /// <summary>
    /// Splits by employee and status; first and last names are part of the key, so the same
    /// EmployeeId under different stored names gives separate rows.
    /// </summary>
    public IQueryable<SumEmployeeOrderPaymentSummaryDto> SumEmployeeOrderPaymentSummary(IQueryable<Order> query,
        int organizationId = 0)
    {
        return query
            .GroupBy(order => new
            {
                OrderStatusId = order.OrderStatusId,
                EmployeeId = order.EmployeeId,
                EmployeeName = order.EmployeeName,
                EmployeeLastName = order.EmployeeLastName
            })
            .Select(x => new SumEmployeeOrderPaymentSummaryDto()
            {
                EmployeeId = x.Key.EmployeeId,
                EmployeeName = x.Key.EmployeeName,
                EmployeeLastName = x.Key.EmployeeLastName,
                OrderStatusId = x.Key.OrderStatusId,
                OrderStatusName = ((OrderStatusEnums)x.Key.OrderStatusId).ToString(),
                SubTotalPrice = x.Sum(z => z.SubTotalPrice),
                SubDiscountPrice = x.Sum(z => z.SubDiscountPrice),
                TotalPaidPrice = x.Sum(z => z.TotalPaidPrice),
                TotalRound = x.Sum(z => z.TotalRound),
                TotalPrice = x.Sum(z => z.TotalPrice),
                ShippingPrice = x.Sum(z => z.ShippingPrice),
                TotalTaxAmount = x.Sum(z => z.TotalTaxAmount),
                TotalChairCount = x.Sum(z => z.ChairCount ?? 0),
                CancelledProductCount = (int?)x.Sum(y => y.CancelledProductCount ?? 0),
                CancelledProductTotalPrice = (decimal?)x.Sum(y => y.CancelledProductTotalPrice ?? 0),
                FreeProductCount = (int?)x.Sum(y => y.FreeProductCount ?? 0),
                FreeProductTotalPrice = (decimal?)x.Sum(y => y.FreeProductTotalPrice ?? 0)
            });
    }

    /// <summary>
    /// Splits by courier and status and sums only the price, rounding, shipping and tax fields; no
    /// chair, count, cancelled or free figures are produced.
    /// </summary>
    public IQueryable<SumCourierOrderPaymentSummaryDto> SumCourierOrderPaymentSummary(IQueryable<Order> query,
        int organizationId = 0)
    {
        return query
            .GroupBy(order => new
            {
                OrderStatusId = order.OrderStatusId,
                CourierId = order.CourierId.Value,
                CourierName = order.CourierName,
                CourierLastName = order.CourierLastName
            })
            .Select(x => new SumCourierOrderPaymentSummaryDto()
            {
                CourierId = x.Key.CourierId,
                CourierName = x.Key.CourierName,
                CourierLastName = x.Key.CourierLastName,
                OrderStatusId = x.Key.OrderStatusId,
                OrderStatusName = ((OrderStatusEnums)x.Key.OrderStatusId).ToString(),
                SubTotalPrice = x.Sum(z => z.SubTotalPrice),
                SubDiscountPrice = x.Sum(z => z.SubDiscountPrice),
                TotalPaidPrice = x.Sum(z => z.TotalPaidPrice),
                TotalRound = x.Sum(z => z.TotalRound),
                TotalPrice = x.Sum(z => z.TotalPrice),
                ShippingPrice = x.Sum(z => z.ShippingPrice),
                TotalTaxAmount = x.Sum(z => z.TotalTaxAmount)
            });
    }

    /// <summary>
    /// Totals payment amounts by payment method, type and tool for the given orders, reading
    /// payment rows from the supplied context.
    /// </summary>
    public IQueryable<SumPaymentSummaryDto> SumPaymentSummary(IQueryable<Order> query, PrisarelContext context)
    {
        // Inner join on order id: orders with no payment drop out, and an order with several
        // payments contributes one joined row per payment.
        return query
            .Join(context.Payments, x => x.Id, y => y.OrderId, (x, y) => new
            {
                x = x,
                y = y
            })
            .Where(x => x.y.PaymentTypeId == (int)PaymentTypeEnum.Increase ||
                        x.y.PaymentTypeId == (int)PaymentTypeEnum.Remainder ||
                        x.y.PaymentTypeId == (int)PaymentTypeEnum.Payment)
            .GroupBy(x => new
            {
                PaymentMethodName = x.y.PaymentMethodName,
                PaymentMethodId = x.y.PaymentMethodId,
                PaymentTypeName = x.y.PaymentTypeName,
                PaymentTypeId = x.y.PaymentTypeId,
                PaymentToolName = x.y.PaymentToolName,
                PaymentToolId = x.y.PaymentToolId,
            }, x => x.y)
            .Select(x => new SumPaymentSummaryDto()
            {
                PaymentMethodName = x.Key.PaymentMethodName,
                PaymentMethodId = x.Key.PaymentMethodId,
                PaymentTypeName = x.Key.PaymentTypeName,
                PaymentTypeId = x.Key.PaymentTypeId,
                PaymentToolName = x.Key.PaymentToolName,
                PaymentToolId = x.Key.PaymentToolId,
                Price = x.Sum(x => x.Price),
            });
    }


    /// <summary>
    /// Narrows an order query by SumReportParams; each condition is added with another Where, so
    /// all active conditions must hold together.
    /// </summary>
    public IQueryable<Order> Filter(IQueryable<Order> query, SumReportParams prm)
    {
        // When QueryOpenEndOfDay is true the EndOfDayId is ignored even if it is set; when false,
        // a null EndOfDayId adds no filter.
        if (!prm.QueryOpenEndOfDay)
        {
            if (prm.EndOfDayId.HasValue)
            {
                query = query.Where(x => x.EndOfDayId == prm.EndOfDayId);
            }
        }

        // These boolean flags exclude: a true flag removes orders of that order type rather than
        // selecting them. Example: Serve and Packet both true leave every other order type.
        if (prm.Serve)
        {
            query = query.Where(x => x.OrderTypeId != (int)OrderTypeEnums.Serve);
        }
        if (prm.ComeGetIt)
        {
            query = query.Where(x => x.OrderTypeId != (int)OrderTypeEnums.ComeGetIt);
        }
        if (prm.SelfService)
        {
            query = query.Where(x => x.OrderTypeId != (int)OrderTypeEnums.SelfService);
        }
        if (prm.NamedService)
        {
            query = query.Where(x => x.OrderTypeId != (int)OrderTypeEnums.NamedService);
        }
        if (prm.Packet)
        {
            query = query.Where(x => x.OrderTypeId != (int)OrderTypeEnums.Packet);
        }
        // Nullable parameters filter only when they have a value, by matching the order's field
        // exactly.
        if (prm.OrderSourceId.HasValue)
        {
            query = query.Where(x => x.OrderSourceId == prm.OrderSourceId);
        }
        if (prm.OrderTypeId.HasValue)
        {
            // If OrderTypeId names a type that an exclusion flag above removed, the result is
            // empty.
            query = query.Where(x => x.OrderTypeId == prm.OrderTypeId);
        }
        if (prm.OrderStatusId.HasValue)
        {
            query = query.Where(x => x.OrderStatusId == prm.OrderStatusId);

        }
        // Filters by the order's DoEndOfDay value only when the parameter is set; null keeps
        // orders of either value.
        if (prm.DoEndOfDay.HasValue)
        {
            query = query.Where(x => x.DoEndOfDay == prm.DoEndOfDay);
        }

        // The query is returned unexecuted, ready to be passed into one of the summary methods
        // above.
        return query;
    }
}
