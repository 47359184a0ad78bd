/*
 * Sums the prices of one organization's order payments per payment method and returns the cash,
 * credit card, other and food card totals. Non-deleted orders are narrowed by FilterOpenEndOfDay
 * and the query schema, then joined to their payments. Filtering, grouping and summing run in the
 * database, and only the four totals are picked out in memory.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restoran.Contracts;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services;

public partial class ReportService
{
    public async Task<ServiceResult<SumPaymentMethodSummaryDto>> GetSumPaymentMethodSummaryReport(int organizationId ,SumReportParams prm)
    {
        var result = new ServiceResult<SumPaymentMethodSummaryDto>();
        await using var context = _factory.CreateDbContext();
        var query = context.Orders.Where(x => x.Deleted == false);
        query = query.Where(x=>x.OrganizationId == organizationId);
        query = await FilterOpenEndOfDay(query, prm,organizationId);
        query = _querySchema.Filter(query, prm);
        
        var paymentQuery = context.Payments;
        
        // This is an inner join, so orders without payments add nothing. Payment types other than
        // payment, remainder and increase are left out of the totals.
        var queryJoin = query.Join(
            paymentQuery,
            x => x.Id,
            y => y.OrderId,
            (x, y) => new { x, y }
        ).Where(h=>h.y.PaymentTypeId == (int)PaymentTypeEnum.Payment || h.y.PaymentTypeId == (int)PaymentTypeEnum.Remainder || h.y.PaymentTypeId == (int)PaymentTypeEnum.Increase);
        // Each distinct name, id and system key combination forms its own group.
        var groupedPayments = queryJoin.GroupBy(h => new
        {
            h.y.PaymentMethodName,
            h.y.PaymentMethodId,
            SystemDefinedKey = h.y.PaymentMethod.SystemDefinedKey
        }, h => h.y);

        // One row per group comes back from the database, with the sum already computed there.
        var totalPaymentsByMethod = await groupedPayments.Select(g => new
        { 
            g.Key.PaymentMethodName, 
            g.Key.PaymentMethodId,
            g.Key.SystemDefinedKey,
            Total = g.Sum(x => x.Price)
        }).ToListAsync();
        // A total whose key has no row gets the default value of Total, so a day with no food card
        // payments gives TotalFoodCard its default. Rows whose key matches none of the four enum
        // values go into no field.
        result.Data=new SumPaymentMethodSummaryDto()
        {
            TotalCash = totalPaymentsByMethod.Where(x=>x.SystemDefinedKey ==(int)Entity.Enums.PaymentMethodEnum.Cash).Select(y=>y.Total).FirstOrDefault(),
            TotalCreditCard = totalPaymentsByMethod.Where(x=>x.SystemDefinedKey ==(int)Entity.Enums.PaymentMethodEnum.CreditCard).Select(y=>y.Total).FirstOrDefault(),
            TotalOther = totalPaymentsByMethod.Where(x=>x.SystemDefinedKey ==(int)Entity.Enums.PaymentMethodEnum.Other).Select(y=>y.Total).FirstOrDefault(),
            TotalFoodCard = totalPaymentsByMethod.Where(x=>x.SystemDefinedKey ==(int)Entity.Enums.PaymentMethodEnum.FoodCard).Select(y=>y.Total).FirstOrDefault()
        };
        return result;
    }
}
