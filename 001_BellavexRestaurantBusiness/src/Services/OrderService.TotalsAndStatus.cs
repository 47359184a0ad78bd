using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Common;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Utils;

namespace Bellavex.Restaurant.Business.Services
{
    public partial class OrderService
    {
        public async Task CalcOrderTotal(PrisarelContext ctx, int orderId)
        {
            ProcessCheckManager.RaiseConditionalError(ctx == null, ErrorTypeEnum.DataValidationFailed);

            var order = await ctx.Orders.AsQueryable().Include(x => x.Products).ThenInclude(x => x.Features)
                .FirstOrDefaultAsync(x => x.Id == orderId);

            ProcessCheckManager.RaiseConditionalError(order == null, ErrorTypeEnum.OrderNotFound);

            var orderProds = order.Products;

            // SubTotalPrice counts every item and its feature surcharges, cancelled, deleted and
            // free ones included; TotalPrice below leaves those three statuses out, as freeing or
            // cancelling an item takes it off the total.
            order.SubTotalPrice = orderProds.Sum(x => x.Price) + orderProds.Sum(x => x.Features.Sum(y => y.AdditionalPrice));

            var newOrderProds =
                order.Products.Where((x => x.StatusEnum != OrderItemStatusEnum.Canceled))
                    .Where((x => x.StatusEnum != OrderItemStatusEnum.Deleted))
                    .Where((x => x.StatusEnum != OrderItemStatusEnum.Free));

            // Example: items priced 10 and 20 with a 2 surcharge on the second, and the 20 item
            // cancelled, give SubTotalPrice 32 and TotalPrice 10.
            order.TotalPrice = newOrderProds.Sum(x => x.Price) + newOrderProds.Sum(x => x.Features.Sum(y => y.AdditionalPrice));

            order.TotalTaxAmount = newOrderProds.Sum(x => x.TaxAmount);

            order.SubDiscountPrice = 0;

            order.TotalRound = 0;

            // Reset before summing so that a recalculation replaces the paid amount rather than
            // adding to it; with no payments it stays 0.
            order.TotalPaidPrice = 0;
            // Payments are totalled per type and each type is applied as taking the payment
            // applies it: discounts, increases and roundings change the total, money taken in
            // (payment, payment for product, tip) is paid, and cancelled and other record-only
            // types count for nothing.
            var orderPaymentsSummaryList = await ctx.Payments
                .Where((x => x.OrderId == orderId))
                .GroupBy((x => x.PaymentTypeId))
                .Select(x => new { PaymentTypeId = x.Key, Price = x.Sum((y => y.Price)) }).ToListAsync();

            orderPaymentsSummaryList.ForEach(x =>
                {
                    switch (x.PaymentTypeId)
                    {
                        case (int)PaymentTypeEnum.Discount:
                            order.TotalPrice += x.Price;
                            order.SubDiscountPrice += x.Price;
                            break;
                        case (int)PaymentTypeEnum.Increase:
                            order.TotalPrice += x.Price;
                            break;
                        case (int)PaymentTypeEnum.Round:
                            order.TotalRound += x.Price;
                            order.TotalPrice += x.Price;
                            break;
                        case (int)PaymentTypeEnum.Payment:
                        case (int)PaymentTypeEnum.PaymentForProduct:
                        case (int)PaymentTypeEnum.TipPayment:
                            order.TotalPaidPrice += x.Price;
                            break;
                    }
                }
            );

            await ctx.UpdateAsyncExt(order);
        }

        // Another code base's model (its table and item states, StockTransactionItem, Product.Materials); nothing calls these.
#if FOREIGN_CODE
        public async Task<TableStatusEnums?> CalcOrderAndTableStatus(PrisarelContext ctx, int? tableId,
            bool updateLastOrderEditDate = false, DateTime? lastOrderEditDate = null)
        {
            ProcessCheckManager.RaiseConditionalError(ctx == null, ErrorTypeEnum.DataValidationFailed);

            // A missing, zero or negative table id means there is no table to update, and the
            // caller gets null.
            if (tableId is null or <= 0) return null;

            var table = await ctx.Tables.FirstOrDefaultAsync(x => x.Id == tableId);

            ProcessCheckManager.RaiseConditionalError(table == null, ErrorTypeEnum.TableNotFound);

            // Only orders whose status id is neither 4 nor 7 and that are not deleted count as
            // open; the highest id among them is taken as the latest. With no such order the
            // nullable max gives null, which becomes 0.
            var lastOrderId = (await ctx.Orders.Where(x => x.TableId == table.Id && x.OrderStatusId != 4 && x.OrderStatusId != 7 && !x.Deleted).MaxAsync(x => (int?)x.Id)).GetValueOrDefault();

            // With lastOrderId 0 this matches no rows, so orderProds is empty and the first branch
            // below applies.
            var orderProds = await ctx.OrderProducts.Where(x => x.OrderId == lastOrderId).ToListAsync();

            // Stays Empty when no branch matches, so an order mixing statuses outside every rule
            // reports the table as empty.
            TableStatusEnums status = TableStatusEnums.Empty;

            if (lastOrderId <= 0)
            {
                status = TableStatusEnums.Empty;
                if (updateLastOrderEditDate) table.LastOrderEditDate = lastOrderEditDate;
            }
            else if (orderProds.All(x => x.StatusEnum == OrderItemStatusEnum.Pending))
            {
                status = TableStatusEnums.OccupiedWaitingToBeCalled;
            }
            else if (orderProds.Any(x => x.SubOrderListId != null))
            {
                status = TableStatusEnums.OccupiedCalledOut;
            }
            else if (orderProds.Any(x => x.StatusEnum == OrderItemStatusEnum.Pending))
            {
                status = TableStatusEnums.OccupiedCalledOut;
            }
            else if (orderProds.Any(x => x.StatusEnum == OrderItemStatusEnum.Cooking))
            {
                status = TableStatusEnums.OccupiedCooking;
            }
            else if (orderProds.Any(x => x.StatusEnum == OrderItemStatusEnum.Ready))
            {
                status = TableStatusEnums.OccupiedReadyToServe;
            }
            else if (orderProds.All(x => x.StatusEnum == OrderItemStatusEnum.Canceled))
            {
                status = TableStatusEnums.OccupiedCancelled1;
            }
            else if (orderProds.All(x => x.StatusEnum is OrderItemStatusEnum.Received or OrderItemStatusEnum.Canceled))
            {
                status = TableStatusEnums.OccupiedReceivedByCustomer;
            }
            else if (orderProds.All(x => x.StatusEnum is OrderItemStatusEnum.OrderCompleted or OrderItemStatusEnum.Canceled))
            {
                status = TableStatusEnums.OccupiedPaymentCompleted;
            }
            else if (orderProds.Any(x => x.StatusEnum == OrderItemStatusEnum.Serving))
            {
                status = TableStatusEnums.OccupiedServing;
            }
            else if (orderProds.Any(x => x.StatusEnum is OrderItemStatusEnum.Notified))
            {
                status = TableStatusEnums.OccupiedReceivedByCustomer;
            }

            if (updateLastOrderEditDate) table.LastOrderEditDate = lastOrderEditDate;

            // StatusId is written only when the derived status differs, but the table is still
            // passed to the update in both cases.
            if (table.StatusEnum != status) table.StatusId = (int)status;

            await ctx.UpdateAsyncExt(table);

            return status;
        }

        public async Task<List<StockTransaction>> ReStockAfterCancelOrder(PrisarelContext ctx, int orderId)
        {
            // Items with status id 3 are left out of the return entries.
            var orderProds = await ctx.OrderProducts.Where(x => x.OrderId == orderId).Where(x => x.StatusId != 3).ToListAsync();
            var returnTransactions = new List<StockTransaction>();
            foreach (var orderProd in orderProds)
            {
                var product = await ctx.Products.FirstOrDefaultAsync(x => orderProd.ProductId == x.Id);
                if (product == null) continue;

                if (product.StockPiece != null)
                {
                    returnTransactions.Add(new StockTransaction() { ProductId = product.Id, Transaction = "Sipariş iptali stok geri girişi" } );

                    foreach (var productMaterial in product.Materials.Where(x => x.Material.Stock != null))
                    {
                        // When Set is 0 the divisor is skipped and one unit per ordered piece is
                        // used. Both operands are integer-typed or decimal as declared; for
                        // example Piece 6 and Set 2 give 3.
                        var piece = productMaterial.Material.Set != 0 ? (product.Piece.GetValueOrDefault() / productMaterial.Material.Set) : 1;
                        returnTransactions.Last().StockTransactionItems.Add(new StockTransactionItem() { MaterialId = productMaterial.MaterialId, Stock = productMaterial.Material.Stock.GetValueOrDefault() + (piece * orderProd.Piece), Quantity = productMaterial.Quantity });
                    }
                }
                else
                {
                    foreach (var productMaterial in product.Materials.Where(x => x.Material.Stock != null))
                    {
                        // Example: Quantity 0.25 and 4 ordered pieces give 1, so the entry records
                        // Quantity 1 and the material's stock plus 1.
                        var proportionPiece = productMaterial.Quantity * (decimal)orderProd.Piece;
                        // Products without their own stock get one transaction per tracked
                        // material instead of one per product.
                        returnTransactions.Add(new StockTransaction() { ProductId = product.Id, Transaction = "Sipariş iptali stok geri girişi" });
                        returnTransactions.Last().StockTransactionItems.Add(new StockTransactionItem() { MaterialId = productMaterial.Material.Id, Quantity = proportionPiece, Stock = productMaterial.Material.Stock.GetValueOrDefault() + proportionPiece });
                    }
                }
            }

            return returnTransactions;
        }
#endif
    }
}
