using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Stimulsoft.Report;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services
{
    public partial class ReportService
    {
#if FOREIGN_CODE
        // Another code base's model (VisitOrders, VisitCheckLists, ctx.OrderTypeSums, ServiceResult(errorMessage:, ex:)); nothing calls it.
        /// <summary>
        /// Returns payment totals per order type for one end-of-day close; the result is wrapped as
        /// an untyped object.
        /// </summary>
        public async Task<ServiceResult<object>> CashierEndOfDayReport(int EndOfDayId)
        {
            try
            {
                // A fresh context per call, disposed when the method returns.
                using var _rs = _factory.CreateDbContext();


                
                var sql = "select DISTINCT  ot.Name as [PaymentName], (SELECT COUNT(svo.Id)  FROM dbo.[Orders] so Inner join dbo.[VisitOrders] svo on svo.Id=so.VisitOrderId " +
                    "Inner Join dbo.VisitCheckLists svc on svc.Id =svo.VisitCheckId Where so.EndOfDayId= @p0 AND so.OrderStatusId = o.OrderStatusId AND so.OrderTypeId = o.OrderTypeId) as [PaymentCount], " +
                    "o.OrderTypeId ,  (SELECT SUM(svo.PaymentPrice)  from dbo.[Orders] so Inner join dbo.[VisitOrders] svo " +
                    "on svo.Id=so.VisitOrderId Inner Join dbo.VisitCheckLists svc on svc.Id =svo.VisitCheckId Where so.EndOfDayId= @p0 AND so.OrderStatusId = o.OrderStatusId " +
                    "AND so.OrderTypeId = o.OrderTypeId) as PaymentTotalPrice from dbo.[VisitOrders] as vo Inner join [dbo].[Orders] o on o.VisitOrderId=vo.Id  Inner Join dbo.OrderTypes ot on ot.Id=o.OrderTypeId " +
                    "WHERE o.EndOfDayId = @p0  AND o.OrderStatusId= @p1 AND o.Deleted != 1 AND vo.PaymentTypeId = ot.Id  and o.OrderTypeId = o.OrderTypeId ";


                // Positional arguments bind in order: EndOfDayId to @p0 and the constant 4 to @p1.
                // They are sent as parameters, not spliced into the SQL text.
                var message = await _rs.OrderTypeSums.FromSqlRaw(sql, EndOfDayId, 4).ToListAsync();
                return new ServiceResult<object>(message);

            }
            catch (Exception ex)
            {
                // Any failure comes back inside the result with its message instead of being
                // thrown to the caller.
                return new ServiceResult<object>(errorMessage: ex.Message, ex: ex);
            }


        }
#endif
        public async Task<ServiceResult<SumOrderProductSummaryDto>> GetEndOfDayReportCounts(int organizationId, int endOfDayId)
        {
            await using var _rs = _factory.CreateDbContext();

            var data = new ServiceResult<SumOrderProductSummaryDto>();

            // This query is only composed here. Each use below runs its own database round trip
            // with the same three filters.
            var orders = _rs.Orders.Where(x => !x.Deleted)
                         .Where(x => x.OrganizationId == organizationId)
                         .Where(x => x.EndOfDayId == endOfDayId);

            var summary = new SumOrderProductSummaryDto();

            // Only product statuses 3 and 4 are kept. If a status has no rows, it has no group at
            // all, so the lookups below fall back to 0.
            var orderProductCount = await orders.Join(_rs.OrderProducts, 
                            o => o.Id,
                            p => p.OrderId,
                            (o, p) => new { o = o, p = p })
                            .GroupBy(h => h.p.StatusId, h => h.p)
                            .Where(g => g.Key == 4 || g.Key == 3)
                            .Select(g =>
                                         new
                                         {
                                             StatusId = g.Key,
                                             Count = g.Count(),
                                             TotalPrice = g.Sum(x => x.Price)
                                         })
                        .ToListAsync();
            // Status 3 feeds the cancelled-product figures and status 4 the free-product figures.
            summary.TotalCancelledProductCount = orderProductCount.FirstOrDefault(x => x.StatusId == (int)OrderItemStatusEnum.Canceled)?.Count ?? 0;
            summary.TotalCancelledProductPrice = orderProductCount.FirstOrDefault(x => x.StatusId == (int)OrderItemStatusEnum.Canceled)?.TotalPrice ?? 0;

            summary.TotalFreeProductCount = orderProductCount.FirstOrDefault(x => x.StatusId == (int)OrderItemStatusEnum.Free)?.Count ?? 0;
            summary.TotalFreeProductPrice = orderProductCount.FirstOrDefault(x => x.StatusId == (int)OrderItemStatusEnum.Free)?.TotalPrice ?? 0;

            // These are counted at order level, separate from the product-level figures above. An
            // order with status 4 and its products can appear in both.
            summary.TotalCanceledOrderCount = await orders.Where(x => x.OrderStatusId == (int)OrderStatusEnums.Canceled).CountAsync();
            summary.TotalCanceledOrderPrice = await orders.Where(x => x.OrderStatusId == (int)OrderStatusEnums.Canceled).SumAsync(x => x.TotalPrice);
            
            data.Data = summary;
            return data;

        }
    }
}
