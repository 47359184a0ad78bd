/*
 * Sends chosen order products to printing, recomputes an order's canceled or free item count and
 * price total, and writes a status history row. PrintNewOrderCommand opens and disposes its own
 * context from the factory. The two private helpers use the context and order the caller passes
 * in. SetFreeOrCancelProduct only changes the order entity in memory and saves nothing here.
 */
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Data;
using Newtonsoft.Json;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Core;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Business.Services.Params;
using Microsoft.EntityFrameworkCore.Query;
using System;
namespace Bellavex.Restaurant.Business.Services
{
    public partial class OrderService
    {
        public async System.Threading.Tasks.Task PrintNewOrderCommand(int orderId, int[] orderProductIds)
        {
            // A fresh context is created for each call and disposed asynchronously when the block
            // ends.
            await using (var ctx = _factory.CreateDbContext())
            {
                var order = await ctx.Orders.FirstOrDefaultAsync(x => x.Id == orderId);
                // The order is checked here because its OrganizationId is read when printing is
                // requested below.
                ProcessCheckManager.RaiseConditionalError(order == null, ErrorTypeEnum.OrderNotFound);
                // Filtering on both the order id and the given ids drops ids that belong to other
                // orders. A repeated id still matches its row once. An empty array gives an empty
                // list, which is still passed on.
                var selectedOrderProducts =
                    (await ctx.OrderProducts.Where(x => x.OrderId == orderId && orderProductIds.Contains(x.Id))
                    .Select(x => new { x.Id, x.ProductId })
                    .ToListAsync())
                    .Select(orderProduct => new SelectForPrintOrderProductParams()
                    {
                        OrderProductId = orderProduct.Id,
                        ProductId = orderProduct.ProductId
                    })
                    .ToList();
                await _orderPrintService.GroupByForPrintOrderProductAsync(orderId, organizationId: order.OrganizationId, printedProducts: selectedOrderProducts);
            }

        }
        private async System.Threading.Tasks.Task SetFreeOrCancelProduct(Order order, OrderItemStatusEnum orderItemStatus, PrisarelContext ctx)
        {
            if (orderItemStatus != OrderItemStatusEnum.Canceled && orderItemStatus != OrderItemStatusEnum.Free)
                throw new ArgumentOutOfRangeException(nameof(orderItemStatus));
            // Grouping on the constant 1 puts all matching rows into one group, so the count and
            // the sum come back in one query. For example, two canceled items priced 10 and 15
            // give itemCount 2 and priceTotal 25.
            var result = await ctx.OrderProducts.Where(op => op.OrderId == order.Id && op.StatusId == (int)orderItemStatus).GroupBy(op => 1).Select(p => new
            {
                itemCount = p.Count(),
                priceTotal = p.Sum(x => x.Price)
            }).FirstOrDefaultAsync();

            // With no matching rows there is no group, so the order's existing count and total
            // stay unchanged rather than being reset to zero.
            if (result != null)
            {
                switch (orderItemStatus)
                {
                    case OrderItemStatusEnum.Canceled:
                        order.CancelledProductCount = result.itemCount;
                        order.CancelledProductTotalPrice = result.priceTotal;
                        break;
                    case OrderItemStatusEnum.Free:
                        order.FreeProductCount = result.itemCount;
                        order.FreeProductTotalPrice = result.priceTotal;
                        break;
                }
            }
        }
        /// <summary>
        /// Writes one OrderStatusHistory row for the order's current status; the status text is
        /// copied into the history row, together with the status id and the status note.
        /// </summary>
        private async Task _AddOrderHistoryAsync(PrisarelContext ctx, Order order)
        {
            // status
            string status = (await ctx.OrderStatuses.Where(x => x.Id == order.OrderStatusId).Select(x => new
            {
                x.Status
            })
                .FirstOrDefaultAsync()).Status;
            // Insert OrderStatusHistory
            var orderStatusHistory = new OrderStatusHistory()
            {
                OrderId = order.Id,
                Status = status,
                StatusNote = order.StatusNote,
                CreateDate = DateTime.Now,
                AltOrderStatusId = order.OrderStatusId
            };
            ProcessCheckManager.CheckSaveError(await ctx.AddAsyncExt(orderStatusHistory));
        }
    }
}
