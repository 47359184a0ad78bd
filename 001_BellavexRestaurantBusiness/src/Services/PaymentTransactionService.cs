using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services;

public class PaymentTransactionService
{
    readonly DbContextFactory _factory;
    readonly PaymentTransactionQuery _querySchema;

    public PaymentTransactionService(DbContextFactory factory,
        PaymentTransactionQuery querySchema)
    {
        _factory = factory;
        _querySchema = querySchema;
    }

    /// <summary>
    /// Returns the summary of every transaction of the organization across all end-of-day records.
    /// The prm parameter is not applied.
    /// </summary>
    public async Task<ServiceResult<List<PaymentTransactionDto>>> GetAllSummaryAsync(
        int organizationId, PaymentTransactionGetAllParams prm)
    {
        await using var context = _factory.CreateDbContext();
        var result = new ServiceResult<List<PaymentTransactionDto>>();

        var query = context.PaymentTransactions.AsQueryable().Where(x => x.OrganizationId == organizationId);
        var summaryQuery = _querySchema.SelectSummary(query, 0);
        result.Data = await summaryQuery.ToListAsync();

        ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.PaymentTransactionNotFound);

        return result;
    }

    /// <summary>
    /// Besides the day's transactions, ExtraData carries the open-order totals moved out of and
    /// into this end of day.
    /// </summary>
    public async Task<ServiceResult<List<PaymentTransactionDto>>> GetAllAsync(int endOfDayId, int organizationId)
    {
        // Runs before any context is created, so a rejected id does no database work.
        ProcessCheckManager.CheckIdError(endOfDayId);

        await using var context = _factory.CreateDbContext();

        var result = new ServiceResult<List<PaymentTransactionDto>>();

        var query = context.PaymentTransactions.Where(x => x.EndOfDayId == endOfDayId && x.OrganizationId == organizationId);
        var summaryQuery = _querySchema.SelectSummary(query, 0);

        result.Data = await summaryQuery.ToListAsync();
        result.ExtraData = new
        {
            OpenOrderPaymentsTransferredFromEndOfDay = await GetOpenOrderPaymentsTransferredFromEndOfDayAsync(endOfDayId, organizationId),
            OpenOrderPaymentsTransferredToEndOfDay = await GetOpenOrderPaymentsTransferredToEndOfDayAsync(endOfDayId, organizationId),
        };

        return result;
    }

    /// <summary>
    /// Records the money taken during the end of day: the organization's payments booked on this
    /// end of day, of the types that count as paid (payment, payment for product, tip), summed
    /// per payment type, method, tool and source, with their names and ERP keys. A payment
    /// belongs to the end of day its order was in when it was taken, so a payment on an order
    /// that is carried over stays with the day it was taken. Cancelled payments and the types
    /// that only adjust the total are left out. Uses the caller's context and saves the new rows
    /// there, inside the caller's transaction.
    /// </summary>
    public async Task<ServiceResult<PaymentTransactionDto>> AddAsync(PrisarelContext ctx, int endOfDayId, int organizationId)
    {
        ProcessCheckManager.CheckContextError(ctx);

        var paidTypes = new List<int> { (int)PaymentTypeEnum.Payment, (int)PaymentTypeEnum.PaymentForProduct, (int)PaymentTypeEnum.TipPayment };

        var payments = await ctx.Payments
            .Join(ctx.Orders, payment => payment.OrderId, order => order.Id, (payment, order) => new { payment, order })
            .Where(x => x.payment.EndOfDayId == endOfDayId)
            .Where(x => x.order.OrganizationId == organizationId)
            .Where(x => paidTypes.Contains(x.payment.PaymentTypeId))
            .Select(x => new
            {
                x.payment.PaymentTypeId,
                x.payment.PaymentMethodId,
                PaymentMethodName = x.payment.PaymentMethod.Name,
                PaymentMethodErpIntegrationKey = x.payment.PaymentMethod.ErpIntegrationKey,
                x.payment.PaymentToolId,
                PaymentToolName = x.payment.PaymentToolId != null ? x.payment.PaymentTool.Name : null,
                PaymentToolErpIntegrationKey = x.payment.PaymentToolId != null ? x.payment.PaymentTool.ErpIntegrationKey : null,
                x.payment.PaymentMethod.PaymentSourceId,
                PaymentSourceName = x.payment.PaymentMethod.PaymentSource.Name,
                x.payment.Price
            }).ToListAsync();

        // Grouping happens in memory after the query; each distinct type, method, tool and source
        // becomes one record.
        var entities = payments
            .GroupBy(g => new
            {
                g.PaymentTypeId,
                g.PaymentMethodId,
                g.PaymentMethodName,
                g.PaymentMethodErpIntegrationKey,
                g.PaymentToolId,
                g.PaymentToolName,
                g.PaymentToolErpIntegrationKey,
                g.PaymentSourceId,
                g.PaymentSourceName
            })
            .Select(y => new PaymentTransaction
            {
                PaymentTypeId = y.Key.PaymentTypeId,
                PaymentMethodId = y.Key.PaymentMethodId,
                PaymentMethodName = y.Key.PaymentMethodName,
                PaymentMethodErpIntegrationKey = y.Key.PaymentMethodErpIntegrationKey,
                PaymentToolId = y.Key.PaymentToolId,
                PaymentToolName = y.Key.PaymentToolName,
                PaymentToolErpIntegrationKey = y.Key.PaymentToolErpIntegrationKey,
                PaymentSourceId = y.Key.PaymentSourceId,
                PaymentSourceName = y.Key.PaymentSourceName,
                TotalPrice = y.Sum(w => w.Price),
                EndOfDayId = endOfDayId,
                OrganizationId = organizationId
            }).ToList();

        // When no payment matches, an empty list is passed on.
        await ctx.AddRangeAsyncExt(entities);

        return new ServiceResult<PaymentTransactionDto>();
    }

    // The first commit's body, written for another code base's model (OrderPayments, CashierOperations, PaymentInOut, ResSettings); replaced by the one above.
#if FOREIGN_CODE
    // The payment orders has closed after endOfDay is closed will add on the next endOfDay
    public async Task<ServiceResult<PaymentTransactionDto>> AddAsync(PrisarelContext ctx, int endOfDayId, int organizationId)
    {
        var currentEndOfDayPayments = await ctx.PaymentTransactions.Where(x => x.EndOfDayId == endOfDayId && x.OrganizationId == organizationId).ToListAsync();

        // Paid-in rows come from OrderPayments with EndOfDayStatus true, skipping any payment
        // method that already has a transaction in this end of day. The rows are not filtered by
        // endOfDayId.
        var paidIn = await ctx.OrderPayments.Where(x => x.EndOfDayStatus == true && x.OrganizationId == organizationId
        && !currentEndOfDayPayments.Select(m => m.PaymentMethodId).Contains(x.PaymentMethodId)
        ).Select(x => new
        {
            x.PaymentMethodId,
            x.PaymentMethod.ErpIntegrationKey,
            x.PaymentToolId,
            PaymentToolErpIntegrationKey = x.PaymentToolId != null ? x.PaymentTool.ErpIntegrationKey : string.Empty,
            PaymentInOut = (int)PaymentInOutEnum.PAID_IN,
            x.PaidTotal
        }).ToListAsync();

        // Cashier operations not yet tied to an end of day are the paid-out side. TotalPayment is
        // negated, so a 25 paid out is stored as -25.
        var paidOut = await ctx.CashierOperations.Where(x => x.EndOfDayId == null && x.OrganizationId == organizationId).Select(x => new
        {
            x.PaymentMethodId,
            x.PaymentMethod.ErpIntegrationKey,
            x.PaymentToolId,
            PaymentToolErpIntegrationKey = x.PaymentToolId != null ? x.PaymentTool.ErpIntegrationKey : string.Empty,
            PaymentInOut = (int)PaymentInOutEnum.PAID_OUT,
            PaidTotal = x.TotalPayment * -1
        }).ToListAsync();

        // Concat keeps every row, so two payments with the same method, tool, keys, direction
        // and total stay separate transactions.
        var allPayments = paidIn.Concat(paidOut).Select(x => new PaymentTransaction
        {
            PaymentMethodId = x.PaymentMethodId,
            PaymentMethodErpIntegrationKey = x.ErpIntegrationKey,
            PaymentToolId = x.PaymentToolId,
            PaymentToolErpIntegrationKey = x.PaymentToolErpIntegrationKey,
            PaymentInOut = x.PaymentInOut,
            Amount = x.PaidTotal
        }).ToList();

        //Override Service Payment on End of day paymentss
        foreach (var payment in allPayments)
        {
            // A restaurant-service payment without a tool gets one chosen from the organization's
            // IssuingAndSalesService setting. If no settings row exists it falls back to the
            // RESTAURANT tool. Its ERP key is then the English localization whose KeyWord is the
            // tool id, or null if none is found.
            if(payment.PaymentMethodId == (int)PaymentMethodEnum.RESTAURANT_SERVICE && payment.PaymentToolId == null)
            {
                var resSettings = ctx.ResSettings.FirstOrDefault(x => x.OrganizationId == organizationId);

                var issuingService = resSettings != null ? resSettings.IssuingAndSalesService : false;

                payment.PaymentToolId = issuingService ? (int)PaymentToolEnum.KEPE : (int)PaymentToolEnum.RESTAURANT;

                var name = ctx.DataLocalizations.Where(x => x.LanguageId == LanguageIdEnum.English).FirstOrDefault(x => x.KeyWord == payment.PaymentToolId.ToString());

                payment.PaymentToolErpIntegrationKey = name?.Translation;
            }
        }

        var data = new List<PaymentTransaction>(allPayments);

        var totalOpenOrderPaymentsTransferredFromEndOfDay = await GetOpenOrderPaymentsTransferredFromEndOfDayAsync(endOfDayId, organizationId);

        // The carried-out total becomes a cash paid-in and an equal negative cash paid-out marked
        // IsTransferred, so the pair nets to zero for the day. A null sum fails the comparison and
        // adds no rows. Example: 40 carried out gives +40 in and -40 out.
        if (totalOpenOrderPaymentsTransferredFromEndOfDay > 0)
        {
            data.AddRange(new List<PaymentTransaction>
            {
                // added as Paid In, means they will debit cash register
                new PaymentTransaction
                {
                    PaymentMethodId =  (int)PaymentMethodEnum.CASH,
                    PaymentMethodErpIntegrationKey = "NAKİT",
                    PaymentToolId = null,
                    PaymentInOut = (int)PaymentInOutEnum.PAID_IN,
                    Amount = totalOpenOrderPaymentsTransferredFromEndOfDay
                },
                // added as Paid Out, means they will credit transferring (defter mapping might be confusing)
                new PaymentTransaction
                {
                    PaymentMethodId =  (int)PaymentMethodEnum.CASH,
                    PaymentMethodErpIntegrationKey = "NAKİT",
                    PaymentToolId = null,
                    PaymentInOut = (int)PaymentInOutEnum.PAID_OUT,
                    Amount = totalOpenOrderPaymentsTransferredFromEndOfDay * -1,
                    IsTransferred = true
                }
            });
        }

        // This total need to be handled when closing order
        var totalOpenOrderPaymentsTransferredToEndOfDay = await GetOpenOrderPaymentsTransferredToEndOfDayAsync(endOfDayId, organizationId);

        // Only a negative sum is booked, as one cash paid-out row marked IsTransferred; a zero or
        // positive PaidOnDay total for orders carried into this day adds nothing. The value
        // already has the sign of a paid-out amount, so it is not negated.
        if (totalOpenOrderPaymentsTransferredToEndOfDay < 0)
        {
            data.Add(new PaymentTransaction
            {
                PaymentMethodId = (int)PaymentMethodEnum.CASH,
                PaymentMethodErpIntegrationKey = "NAKİT",
                PaymentToolId = null,
                PaymentInOut = (int)PaymentInOutEnum.PAID_OUT,
                Amount = totalOpenOrderPaymentsTransferredToEndOfDay,
                IsTransferred = true
            });
        }

        // Rows are only added to ctx and are not saved here. The caller owns the context and
        // decides when to save.
        await ctx.PaymentTransactions.AddRangeAsync(data);

        return new ServiceResult<PaymentTransactionDto>("");
    }
#endif

    /// <summary>
    /// Creates one transfer per ongoing order of this end of day that is not overpaid. PaidOnDay
    /// starts as the full paid total. If the order was already carried into this day, PaidOnDay
    /// becomes only the part paid since then. Example: 100 paid overall with 60 at the earlier
    /// transfer gives PaidOnDay 40.
    /// </summary>
    public async Task<List<OrderPaymentTransfer>> TransferOpenOrderPaymentsAsync(PrisarelContext ctx, int endOfDayId, int organizationId)
    {
        // 1. initialize new day OrderPaymentTransfers
        var fromOrders = await ctx.Orders.Where(o => o.EndOfDayId == endOfDayId)
                                         .Where(o => o.OrganizationId == organizationId)
                                         .Where(o => o.OrderStatusId != (int)OrderStatusEnums.OrderClosed
                                                     && o.OrderStatusId != (int)OrderStatusEnums.Canceled
                                                     && o.OrderStatusId != (int)OrderStatusEnums.Deleted)
                                         .Where(o => o.TotalPrice - o.TotalPaidPrice >= 0)
                                         .Select(o => new OrderPaymentTransfer
                                         {
                                             OrderId = o.Id,
                                             Total = o.TotalPrice,
                                             PaidTotal = o.TotalPaidPrice,
                                             PaidOnDay = o.TotalPaidPrice,
                                             Remainder = o.TotalPrice - o.TotalPaidPrice,
                                             FromEndOfDayId = endOfDayId
                                         })
                                         .ToListAsync();

        // 2. find previous day records and update transferred amounts
        var fromDays = await ctx.OrderPaymentTransfers.Where(pt => pt.ToEndOfDayId == endOfDayId).ToListAsync();

        foreach (var currentTransfer in fromOrders)
        {
            var found = fromDays.FirstOrDefault(pt => pt.OrderId == currentTransfer.OrderId);

            // An order with no earlier transfer keeps PaidOnDay equal to its whole paid total.
            if (found != null)
                currentTransfer.PaidOnDay = currentTransfer.PaidTotal - found.PaidTotal;
        }

        // 3. update changes
        await ctx.UpdateRangeAsyncExt(fromOrders);

        return fromOrders;
    }

    /// <summary>
    /// This transfer should be done after end of date
    /// </summary>
    /// <param name="endOfDayId"></param>
    /// <returns></returns>
    public async Task<List<OrderPaymentTransfer>> MoveOpenOrderPaymentsToDayAsync(PrisarelContext ctx, int endOfDayId, int organizationId)
    {
        // 1. get transferrings
        var transfers = await (ctx.OrderPaymentTransfers.Join(ctx.Orders, orderTransfer => orderTransfer.OrderId, order => order.Id, (orderTransfer, order) => new { orderTransfer, order })
                                .Where(x => x.orderTransfer.ToEndOfDayId == null)
                                .Where(x => x.order.OrganizationId == organizationId)
                                .Select(x => x.orderTransfer))
                                .ToListAsync();

        // 2. update ToEndOfDay
        transfers.ForEach(x => x.ToEndOfDayId = endOfDayId);

        // 3. update changes
        await ctx.UpdateRangeAsyncExt(transfers);

        return transfers;
    }

    /// <summary>
    /// Sums PaidOnDay over transfers into endOfDayId, with organization scoping done through the
    /// joined order. It uses its own context, so changes still pending on a caller's context are
    /// not seen.
    /// </summary>
    public async Task<decimal?> GetOpenOrderPaymentsTransferredToEndOfDayAsync(int endOfDayId, int organizationId)
    {
        await using var ctx = _factory.CreateDbContext();

        // updated. paymentTransfer so PaidOnDay filtered by orderId and endOfDayId
        // if this amount is zero then this is a direct movement into day without any payment
        // if less thant zero means there is a positive debit transferred to new day
        var amount = await ctx.OrderPaymentTransfers.Join(ctx.Orders, orderTransfer => orderTransfer.OrderId, order => order.Id, (orderTransfer, order) => new { orderTransfer, order })
                                                    .Where(x => x.orderTransfer.ToEndOfDayId == endOfDayId)
                                                    .Where(x => x.order.OrganizationId == organizationId)
                                                    .Select(x => x.orderTransfer.PaidOnDay)
                                                    .SumAsync();

        return amount;
    }

    /// <summary>
    /// Sums PaidOnDay over transfers out of endOfDayId using a separate context. Rows added but not
    /// yet saved by TransferOpenOrderPaymentsAsync are therefore not counted.
    /// </summary>
    public async Task<decimal?> GetOpenOrderPaymentsTransferredFromEndOfDayAsync(int endOfDayId, int organizationId)
    {
        await using var ctx = _factory.CreateDbContext();

        // updated.
        // here we dont need time filter because this function will be called when after ending day.
        var amount = await ctx.OrderPaymentTransfers.Join(ctx.Orders, orderTransfer => orderTransfer.OrderId, order => order.Id, (orderTransfer, order) => new { orderTransfer, order })
                                                    .Where(x => x.orderTransfer.FromEndOfDayId == endOfDayId)
                                                    .Where(x => x.order.OrganizationId == organizationId)
                                                    .Select(x => x.orderTransfer.PaidOnDay)
                                                    .SumAsync();

        return amount;
    }
}
