/*
 * Manages an order's product lines: adding products inside a database transaction, marking a line
 * free or cancelled, and reading lines and serve orders back as DTOs. When lines are added,
 * prices, features and tax are copied from the catalog into new lines, and the order's running
 * totals are raised. Marking a line free or cancelled removes its price and tax from those totals
 * and recounts the order's active, free and cancelled lines. After either change, the order is
 * updated, its table status is refreshed, and, when the organization tracks stock, the matching
 * stock transactions are created or deleted. The two read methods each open their own context and
 * project entities through the query schema.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Serilog;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Data.Common;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity.Enums;
using System;
using System.Security.Claims;
using AutoMapper;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Common.Result;

namespace Bellavex.Restaurant.Business.Services
{
    public partial class OrderService
    {
        /// <summary>
        /// Shared step for marking one line free or cancelled on a caller-supplied context; any
        /// other requested status throws before the database is touched.
        /// </summary>
        private async Task<OrderProduct> _FreeOrCancelOrderProductAsync(PrisarelContext ctx, int orderProductId, OrderItemStatusEnum orderItemStatus, string statusNote)
        {
            if (orderItemStatus != OrderItemStatusEnum.Canceled && orderItemStatus != OrderItemStatusEnum.Free)
            {
                throw new ArgumentOutOfRangeException(nameof(orderItemStatus));
            }
            var orderProduct = await ctx.OrderProducts
                                        .Include(y => y.Features).Where(x => x.Id == orderProductId)
                                        .FirstOrDefaultAsync();
            ProcessCheckManager.RaiseConditionalError(orderProduct == null, ErrorTypeEnum.OrderProductNotFound);
            ProcessCheckManager.CheckGetError(orderProduct, ErrorTypeEnum.OrderProductNotFound);
            // The status is captured before it is overwritten below, because the totals deduction
            // needs the line's state as it was before this call.
            var initialStatus = (OrderItemStatusEnum)orderProduct.StatusId;
            // Only a cancel of an already-cancelled line is rejected here. A cancelled line may
            // still be made free, but the deduction step then skips it.
            if (orderItemStatus == OrderItemStatusEnum.Canceled && initialStatus == OrderItemStatusEnum.Canceled)
            {
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.OrderProductCancelStatusProcessed);
            }
            // Any line that is already free is rejected, whichever status is requested.
            if (orderProduct.StatusId == (short)OrderItemStatusEnum.Free)
            {
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.OrderProductFreeStatusProcessed);
            }
            // The payment check runs before any totals are changed, so a failure leaves the order
            // untouched.
            await _CheckPaymentProcess(orderProduct.OrderId, ctx);
            var order = await ctx.Orders.Include(x => x.Organization).Where(x => x.Id == orderProduct.OrderId).FirstOrDefaultAsync();
            // The line's full value (base price plus feature surcharges) may not exceed what is
            // still owed. Example: price 20 plus features 5 is 25; with a remaining price of 20
            // the call fails.
            ProcessCheckManager.RaiseConditionalError(orderProduct.Price + orderProduct.Features.Sum(y => y.AdditionalPrice) > order.RemainingPrice, ErrorTypeEnum.OrderRemTotalLessThanProdTotal);
            // Only a line that was still active is deducted from the order totals. A cancelled
            // line turned free was already taken out and is not subtracted twice.
            if (initialStatus != OrderItemStatusEnum.Free && initialStatus != OrderItemStatusEnum.Canceled)
            {
                decimal deducted = orderProduct.TaxAmount;
                decimal deducted_price = orderProduct.Price + orderProduct.Features.Sum(feature => feature.AdditionalPrice);
                order.TotalPrice -= deducted_price;
                order.TotalTaxAmount -= deducted;
            }
            orderProduct.StatusId = (short)orderItemStatus;
            orderProduct.StatusNote = statusNote;
            orderProduct.LastEditedByClientName = _currentUser.AppClientName;
            ProcessCheckManager.CheckUpdateError(await ctx.UpdateAndLogChangesAsync(orderProduct));
            // When no active line is left, the order is no longer marked as received.
            // AddProductToOrderAsync sets this flag back to true.
            if (await ctx.OrderProducts.Where(x => x.OrderId == orderProduct.OrderId && x.StatusId != (short)OrderItemStatusEnum.Free && x.StatusId != (short)OrderItemStatusEnum.Canceled).CountAsync() == 0)
            {
                order.OrderReceived = false;
            }
            order.LastEditedByClientName = _currentUser.AppClientName;
            // Runs after the line's own update call, so the counting queries see the line's new
            // status.
            await UpdateFreeOrCancelledProdCountAndPrice(ctx, order, orderItemStatus);


            ProcessCheckManager.CheckUpdateError(await ctx.UpdateAndLogChangesAsync(order));
            // The table status is refreshed once the order totals and flags have been written.
            await _UpdateTableStatusAsync(ctx, order?.TableId);
            // Stock movements are removed only when an item is cancelled, as when the whole order is
            // cancelled. Free items are still served and keep their stock transactions.
            if (orderItemStatus == OrderItemStatusEnum.Canceled && order.Organization.TrackStocks)
            {
                await _DeleteStockTransactionsOfOrderProductAsync(ctx, orderProduct.Id);
            }

            return orderProduct;


        }

        /// <summary>
        /// Recounts only the figures tied to the requested status: the active line count plus
        /// either the cancelled or the free count and price. Every value is read back from the
        /// order's lines rather than incremented.
        /// </summary>
        private static async Task UpdateFreeOrCancelledProdCountAndPrice(PrisarelContext ctx, Order order, OrderItemStatusEnum orderItemStatus)
        {
            if (orderItemStatus == OrderItemStatusEnum.Canceled)
            {
                order.OrderProductCount = await ctx.OrderProducts.Where(x => x.OrderId == order.Id && x.StatusId != (short)OrderItemStatusEnum.Canceled && x.StatusId != (short)OrderItemStatusEnum.Free).CountAsync();
                order.CancelledProductCount = await ctx.OrderProducts.Where(x => x.OrderId == order.Id && x.StatusId == (short)OrderItemStatusEnum.Canceled).CountAsync();
                // The sum covers each cancelled line's base Price only; feature surcharges are not
                // included.
                order.CancelledProductTotalPrice = await ctx.OrderProducts.Where(x => x.OrderId == order.Id && x.StatusId == (short)OrderItemStatusEnum.Canceled).SumAsync(x => x.Price);
            }
            if (orderItemStatus == OrderItemStatusEnum.Free)
            {
                order.OrderProductCount = await ctx.OrderProducts.Where(x => x.OrderId == order.Id && x.StatusId != (short)OrderItemStatusEnum.Canceled && x.StatusId != (short)OrderItemStatusEnum.Free).CountAsync();
                order.FreeProductCount = await ctx.OrderProducts.Where(x => x.OrderId == order.Id && x.StatusId == (short)OrderItemStatusEnum.Free).CountAsync();
                order.FreeProductTotalPrice = await ctx.OrderProducts.Where(x => x.OrderId == order.Id && x.StatusId == (short)OrderItemStatusEnum.Free).SumAsync(x => x.Price);
            }
        }

        /// <summary>
        /// Fails with LesThanMinPrice when the order falls below the takeaway area's minimum price.
        /// The caller passes the increase and the previous total, so their sum is the new total.
        /// Example: a previous total of 40 plus 25 gives 65, which passes a minimum of 50.
        /// </summary>
        private async Task _CheckMinimumPriceForPacket(int addressId, decimal totalPrice, decimal oldTotalPrice, PrisarelContext context)
        {
            ProcessCheckManager.CheckContextError(context);
            var result = new ProcessResult();
            var address = await context.Addresses.Where(x => x.Id == addressId && x.Deleted == false).Include(x => x.TakeawayArea).FirstOrDefaultAsync();
            if (address.TakeawayArea != null && totalPrice + oldTotalPrice < address.TakeawayArea.MinimumPrice)
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.LesThanMinPrice);
        }
        public async Task<ServiceResult<List<OrderProductDto>>> AddProductToOrderAsync(AddProductToOrderDto data)
        {
            {
                await using var ctx = _factory.CreateDbContext();
                // Every read and write below shares this context and transaction; on any exception
                // the catch block rolls back and rethrows.
                var tx = ctx.BeginTransactionWrapper();
                try
                {
                    var products = new List<OrderProduct>();
                    var order = await ctx.Orders.Include(x => x.Organization).Where(x => x.Id == data.OrderId).FirstOrDefaultAsync();
                    ProcessCheckManager.CheckGetError(order, ErrorTypeEnum.OrderNotFound);
                    // The order's status must allow new items before any line is built.
                    if (!order.DoesStatusAllowToAddProduct)
                    {
                        ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.OrderItemsStatusError);
                    }
                    decimal oldTotalPrice = order.TotalPrice;
                    decimal subTotalPrice = order.SubTotalPrice;
                    decimal totalPrice = order.TotalPrice;
                    decimal totalTaxAmount = order.TotalTaxAmount;
                    // New lines are flagged Extra when the order already had lines before this
                    // call, so later additions can be told apart from the first round.
                    var extra = false;
                    if ((await ctx.OrderProducts.Where(x => x.OrderId == data.OrderId).Select(x => x.Id).ToListAsync()).Count > 0)
                    {
                        extra = true;
                    }
                    foreach (var productOrder in data.Products)
                    {
                        // Product and serving are read untracked because their values are only
                        // copied into the new line as a snapshot.
                        var product = await ctx.Products.Include(x => x.TaxDefinition).Where(x => x.Id == productOrder.ProductId).AsNoTracking().FirstOrDefaultAsync();
                        var serving = await ctx.Servings.Include(x => x.ServingType).Include(x => x.CurrencyUnit).Where(x => x.Id == productOrder.ServingId).AsNoTracking().FirstOrDefaultAsync();
                        ProcessCheckManager.RaiseConditionalError(serving == null, ErrorTypeEnum.ServingNotFound);
                        // The product's tax percent is turned into a gross divider. Example: a tax
                        // of 8 gives 1.08.
                        var taxDivider = decimal.One + ((decimal)product.TaxDefinition.Tax / 100);
                        // Takes the tax portion out of a gross price, rounded to cents as the line's
                        // column keeps it, so the order's tax stays the sum of its lines. Example:
                        // 108.00 - 108.00 / 1.08 = 8.00.
                        var taxAmount = Math.Round(serving.Price - (serving.Price / taxDivider), 2, MidpointRounding.AwayFromZero); // (P×R÷(1+R))
                        // Subtotal and total both grow by the serving's gross price, and tax grows
                        // by the rounded tax amount.
                        subTotalPrice += serving.Price;
                        totalPrice += serving.Price;
                        totalTaxAmount += taxAmount;
                        var record = new OrderProduct
                        {
                            OrderId = data.OrderId,
                            ProductName = product.Name,
                            Tax = product.TaxDefinition.Tax,
                            TaxAmount = taxAmount,
                            ServingId = productOrder.ServingId,
                            ServingName = serving.ServingType.Name,
                            StatusId = (short)OrderItemStatusEnum.Order,
                            ProductId = productOrder.ProductId,
                            CreateDate = DateTime.Now,
                            UpdateDate = DateTime.Now,
                            Note = productOrder.Note,
                            Price = serving.Price,
                            Extra = extra,
                            CurrencyUnitId = serving.CurrencyUnitId,
                            CurrencyUnit = serving.CurrencyUnit.Code,
                            ProductMainId = product.MainId.Value,
                            Features = new List<OrderProductFeature>(),
                            LastEditedByClientName = _currentUser.AppClientName
                        };
                        // Each feature adds its surcharge to the subtotal and total but not to the
                        // tax amount, and is copied onto the line with its name and currency code.
                        foreach (var featureId in productOrder.FeatureIds)
                        {
                            var feature = await ctx.Features.Where(x => x.Id == featureId).Include(x => x.CurrencyUnit).FirstOrDefaultAsync();
                            subTotalPrice = subTotalPrice + feature.AdditionalPrice.Value;
                            totalPrice = totalPrice + feature.AdditionalPrice.Value;

                            record.Features.Add(new OrderProductFeature
                            {
                                FeatureId = featureId,
                                FeatureName = feature.Name,
                                AdditionalPrice = feature.AdditionalPrice.Value,
                                CurrencyUnit = feature.CurrencyUnit.Code
                            });
                        }

                        products.Add(record);
                    }
                    // All new lines are stored together after the loop, so a failed save stops the
                    // whole batch.
                    ProcessCheckManager.CheckRangeSaveError(await ctx.AddRangeAsyncExt(products));
                    // The minimum-price rule applies only to packet orders that have an address.
                    if(order.OrderTypeEnum == OrderTypeEnums.Packet)
                    {
                        if (order.AddressId != null)
                        {
                            await _CheckMinimumPriceForPacket(order.AddressId.Value, totalPrice - oldTotalPrice, oldTotalPrice, ctx);
                        }
                    }

                    // The locally accumulated totals are written back to the order in one step.
                    order.SubTotalPrice = subTotalPrice;
                    order.TotalPrice = totalPrice;
                    order.TotalTaxAmount = totalTaxAmount;
                    order.OrderReceived = true; // sipariş tekrar aktifleşecek
                    order.LastEditedByClientName = _currentUser.AppClientName;
                    order.LastEditedByClientId = _currentUser.AppClientId;
                    order.LastEditedByClientUuid = _currentUser.AppClientUuid;
                    order.EditDate = DateTime.Now;
                    ProcessCheckManager.CheckUpdateError(await ctx.UpdateAndLogChangesAsync(order));
                    await _UpdateTableStatusAsync(ctx, order?.TableId,DateTime.Now, true);
                    if (order.Organization.TrackStocks)
                    {
                        // Stock transactions for the new lines are created only for organizations
                        // that track stock, within the same transaction.
                        await _CreateOrderProductStockTransactionsAsync(ctx, products, order.EndOfDayId, order.OrganizationId);
                    }

                    await tx.CommitAsync();
                    // Built after the commit, this pairs each new line's Id with its product for
                    // printing.
                    var printedList = products.Select(x => new SelectForPrintOrderProductParams
                    {
                        ProductId = x.ProductId,
                        OrderProductId = x.Id
                    }).ToList();
                    // The webhook event and print grouping run only after the data has been
                    // committed.
                    await _SendWebHookEvent(SmrEventTypes.OrderProductAdded, order, products);
                    await _orderPrintService.GroupByForPrintOrderProductAsync(data.OrderId, printedList, order.OrganizationId);
                    // Returns a fresh read of all the order's lines, not just those added by this
                    // call.
                    return await GetAllOrderProductAsync(data.OrderId);
                }
                catch (Exception e)
                {
                    Log.Error(e, "Can not add products to order");
                    await tx.RollbackAsync();
                    throw;
                }
            }
        }

        /// <summary>
        /// Reads the order's lines on a new context. An invalid id fails before querying, and the
        /// projection to DTOs is done by the query schema.
        /// </summary>
        public async Task<ServiceResult<List<OrderProductDto>>> GetAllOrderProductAsync(int orderId, OrderGetAllProductParams prm = null)
        {
            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<List<OrderProductDto>>();
            ProcessCheckManager.CheckIdError(orderId);
            IQueryable<OrderProduct> query = context.OrderProducts.Where(x => x.OrderId == orderId).AsQueryable();
            var q = _querySchema.SelectOrderProduct(query);

            result.Data = await q.ToListAsync();
            // An empty list is handed to the error check with the default error type.
            ProcessCheckManager.CheckGetAllError(result.Data, default(ErrorTypeEnum));
            return result;
        }
        /// <summary>
        /// Lists orders that are not deleted, filtered by the parameters and then limited to the
        /// Serve order type.
        /// </summary>
        public async Task<ServiceResult<List<OrderDto>>> GetAllServeAsync(OrderGetAllParams prm)
        {
            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<List<OrderDto>>();
            IQueryable<Order> query = context.Orders.Where(x => x.Deleted == false).AsQueryable();

            // apply filter

            query = _querySchema.Filter(query, prm);
            var orderTypeId = (int)OrderTypeEnums.Serve;
            query = query.Where(y => y.OrderTypeId == orderTypeId);
            // apply sort and include
            var dto = _querySchema.Select(query);
            // With pagination on, the page result is loaded into the service result; otherwise
            // every matching order is returned.
            if (prm.Pagination)
            {
                var page = await context.GetAllPaginedAsync(dto, prm);
                return result.LoadFromPaginationResult(page);
            }
            else
            {
                result.Data = await dto.ToListAsync();
                return result;
            }
        }
    }
}
