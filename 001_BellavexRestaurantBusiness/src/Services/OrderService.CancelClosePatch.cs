/*
 * Ends or changes orders and their items: it cancels, closes or patches a whole order, closes a
 * courier's delivered packet orders when the money is returned, and frees or cancels single or
 * several order items. Each public method opens its own context from _factory, and most of them
 * wrap their writes in a transaction wrapper that is rolled back and rethrown on any exception.
 * Webhook events and kitchen cancel slips are sent only after the commit, so they never announce
 * changes that were rolled back. The two cancel-slip helpers read what they need in a short-lived
 * context and dispose it before calling the print service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using FluentValidation;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Utils;
using Serilog;
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restaurant.Business.Services
{
    public partial class OrderService
    {
        /// <summary>
        /// Cancels the whole order and every one of its items, removes the order's stock
        /// transactions and updates its table in one transaction. After the commit it sends the
        /// OrderCancelled event and prints a cancel slip. The returned ProcessResult is the new
        /// instance created below; failures come back as exceptions.
        /// </summary>
        public async Task<ProcessResult> CancelOrderAsync(int orderId, string statusNote)
        {
            ProcessCheckManager.CheckIdError(orderId);
            await using var ctx = _factory.CreateDbContext();


            var result = new ProcessResult();
            var transactionWrapper = ctx.BeginTransactionWrapper();
            // Runs with the new context before the order itself is loaded.
            await _CheckPaymentProcess(orderId, ctx);

            try
            {

                var order = await ctx.Orders.Include(x => x.Organization).Where(x => x.Id == orderId)
                    .FirstOrDefaultAsync();

                ProcessCheckManager.CheckGetError(order);
                order.CheckStatusAndThrowIfCanNotUpdate();

                // Any recorded payment blocks the cancel: TotalPaidPrice 0.01 already raises
                // OrderNotCanceled, and only exactly zero passes.
                ProcessCheckManager.RaiseConditionalError(order.TotalPaidPrice > decimal.Zero,
                    ErrorTypeEnum.OrderNotCanceled);

                order.OrderStatusId = (int)OrderStatusEnums.Canceled;
                order.StatusNote = statusNote;
                order.LastEditedByClientName = _currentUser.AppClientName;
                ProcessCheckManager.CheckUpdateError(await ctx.UpdateAndLogChangesAsync(order));
                await _AddOrderHistoryAsync(ctx, order);

                var orderProducts = await ctx.OrderProducts.Where(x => x.OrderId == orderId).ToListAsync();
                // Collects every item of the order for the cancel slip, including items that were
                // already canceled before this call.
                var productIds = new List<SelectForPrintOrderProductParams>();
                // Must be computed before the loop, because the loop sets every item to Canceled
                // and the same test afterwards would always be false. If all items were already
                // canceled, no slip is printed.
                var shouldPrint = orderProducts.Any(x => x.StatusEnum != OrderItemStatusEnum.Canceled);
                foreach (var orderProduct in orderProducts)
                {
                    productIds.Add(new SelectForPrintOrderProductParams()
                    {
                        OrderProductId = orderProduct.Id,
                        ProductId = orderProduct.ProductId
                    });
                    // Items already marked Free or Canceled are set to Canceled as well; each item
                    // is saved with its own update call inside the transaction.
                    orderProduct.StatusId = (int)OrderItemStatusEnum.Canceled;
                    orderProduct.LastEditedByClientName = _currentUser.AppClientName;
                    ProcessCheckManager.CheckUpdateError(await ctx.UpdateAsyncExt(orderProduct));
                }

                await _DeleteStockTransactionsOfOrderAsync(ctx, orderId);

                //update table status
                await _UpdateTableStatusAsync(ctx, order?.TableId, null);

                // The commit comes before the webhook and the printing, so both only report data
                // that has been saved.
                await transactionWrapper.CommitAsync();

                await _SendWebHookEvent(SmrEventTypes.OrderCancelled, order);


                if (shouldPrint)
                {
                    await _orderPrintService.GroupByForPrintOrderProductAsync(orderId, productIds, order.OrganizationId, orderCanceled: true);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "Can not cancel order");
                await transactionWrapper.RollbackAsync();
                throw;
            }

            return result;
        }


        /// <summary>
        /// Closes an order and updates its table. Paid and total amounts may differ by at most 0.05
        /// in the customer's favour before the close is refused.
        /// </summary>
        public async Task<ProcessResult> CloseOrderAsync(int orderId)
        {
            
            await using var context = _factory.CreateDbContext();
            var result = new ProcessResult();
            var transactionWrapper = context.BeginTransactionWrapper();

            try
            {
                // The id check sits inside the try, so a failure here also goes through the
                // rollback.
                ProcessCheckManager.CheckIdError(orderId);
                var order = await context.Orders.Where(x => x.Id == orderId).FirstOrDefaultAsync();
                ProcessCheckManager.CheckGetError(order);
                order.CheckStatusAndThrowIfCanNotClose();

                // Example: TotalPrice 100.00 with 99.96 paid gives 0.04 and passes; 99.90 paid
                // gives 0.10 and throws UnderpaidOrderClosed. Overpayment gives a negative
                // difference and always passes.
                if (order.TotalPrice - order.TotalPaidPrice > 0.05m)
                {
                    ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.UnderpaidOrderClosed);
                }

                order.OrderStatusEnum = OrderStatusEnums.OrderClosed;
                ProcessCheckManager.CheckUpdateError(await context.UpdateAndLogChangesAsync(order));
                await _AddOrderHistoryAsync(context, order);

                // Passes null as the new table state, the same call CancelOrderAsync makes after a
                // cancel.
                await _UpdateTableStatusAsync(context, order.TableId, null);

                await transactionWrapper.CommitAsync();
                await _SendWebHookEvent(SmrEventTypes.OrderClosed, order);

            }
            catch
            {
                await transactionWrapper.RollbackAsync();
                throw;
            }

            return result;
        }

        /// <summary>
        /// Replaces the order note with data.Note as given, so a null Note clears the stored note.
        /// It is a single update with no transaction wrapper.
        /// </summary>
        public async Task PatchOrderNoteAsync(int orderId, OrderDetailPatchDto data)
        {
            ProcessCheckManager.CheckIdError(orderId);
            await using var ctx = _factory.CreateDbContext();
            var order = await ctx.Orders.Where(x => x.Id == orderId).FirstOrDefaultAsync();
            ProcessCheckManager.CheckGetError(order);
            order.Note = data.Note;
            await ctx.UpdateAsyncExt(order);
        }


        /// <summary>
        /// Partial update without a transaction: each reference is changed only when its id in data
        /// is greater than zero, so 0 leaves the current value untouched. Names are copied onto the
        /// order at this point and are not kept in sync with later user changes.
        /// </summary>
        public async Task<ProcessResult> PatchOrderAsync(int orderId, OrderPatchDto data)
        {
            
            
            await using var context = _factory.CreateDbContext();
            var result = new ProcessResult();

            ProcessCheckManager.CheckIdError(orderId);
            var order = await context.Orders.Where(x => x.Id == orderId).FirstOrDefaultAsync();
            ProcessCheckManager.CheckGetError(order, ErrorTypeEnum.OrderNotFound);


            if (data.CourierId > 0)
            {
                // Couriers are looked up in Users like employees and customers; a missing one
                // raises CourierNotFound before anything is saved.
                var courier = await context.Users.Where(x => x.Id == data.CourierId).FirstOrDefaultAsync();
                ProcessCheckManager.CheckGetError(courier, ErrorTypeEnum.CourierNotFound);
                order.CourierId = data.CourierId;
                order.CourierName = courier.Name;
                order.CourierLastName = courier.LastName;
            }

            if (data.PaymentPreferenceId > 0)
            {
                // Only the method name is read. The id is stored as given, and the name lands in
                // PaymentMethodPreference.
                var paymentPreference = await context.PaymentMethods.Where(x => x.Id == data.PaymentPreferenceId)
                    .Select(y => y.Name).FirstOrDefaultAsync();
                order.PaymentPreferenceId = data.PaymentPreferenceId;
                order.PaymentMethodPreference = paymentPreference;
            }

            if (data.EmployeeId > 0)
            {
                var employee = await context.Users.Where(x => x.Id == data.EmployeeId).FirstOrDefaultAsync();
                ProcessCheckManager.CheckGetError(employee, ErrorTypeEnum.UserNotFound);
                order.EmployeeId = data.EmployeeId;
                order.EmployeeName = employee.Name;
                order.EmployeeLastName = employee.LastName;
            }

            if (data.CustomerId > 0)
            {
                var customer = await context.Users.Where(x => x.Id == data.CustomerId).FirstOrDefaultAsync();
                ProcessCheckManager.CheckGetError(customer, ErrorTypeEnum.UserNotFound);
                order.CustomerId = data.CustomerId;
                order.CustomerName = customer.Name;
                order.CustomerLastName = customer.LastName;
                order.CustomerPhoneNumber = customer.PhoneNumber;
            }


            // All changed fields are written in this one update call at the end.
            ProcessCheckManager.CheckUpdateError(await context.UpdateAndLogChangesAsync(order));
            return result;
        }

        /// <summary>
        /// Mark that courier returned the order money 
        /// </summary>
        public async Task<ProcessResult> CourierRepaymentAsync(CourierRepaymentDto data)
        {
        
            
            // Closes all listed orders of one courier in one transaction and logs each of their
            // payments as courier money. If any order fails a check, the whole batch is rolled
            // back.
            await using var context = _factory.CreateDbContext();
            var result = new ProcessResult();
            var transactionWrapper = context.BeginTransactionWrapper();

            try
            {
                // Validation runs inside the try, so a rejected request also triggers the rollback
                // and the error log.
                ProcessCheckManager.CheckValidation(_validator.Validate<CourierRepaymentValidator>(data));
                var orderList = new List<Order>();
                for (int i = 0; i < data.OrderIds.Length; i++)
                {
                    var orderId = data.OrderIds[i];
                    // The courier filter makes an order that belongs to another courier fail as
                    // OrderNotFound, the same as an id that does not exist.
                    var order = await context.Orders.Where(x => x.Id == orderId && x.CourierId == data.CourierId)
                        .FirstOrDefaultAsync();
                    ProcessCheckManager.CheckGetError(order, ErrorTypeEnum.OrderNotFound);
                    // Repayment applies only to orders that are in Delivery and of type
                    // Packet. Both checks must pass.
                    if (order.OrderStatusEnum != OrderStatusEnums.Delivery)
                    {
                        ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.UndeliveredCannotBeRepayment);
                    }

                    if (order.OrderTypeEnum != OrderTypeEnums.Packet)
                    {
                        ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.NotPacketOrder);
                    }

                    // The status changes only in memory here; the orders are saved together by the
                    // UpdateRangeAsyncExt call after the loop.
                    order.OrderStatusEnum = OrderStatusEnums.OrderClosed;
                    orderList.Add(order);
                    await _AddOrderHistoryAsync(context, order);

                    var payments = await context.Payments.Where(x => x.OrderId == orderId)
                        .ToListAsync();
                    // One courier log per payment row, carrying that payment's price and method.
                    // An order with no payments is still closed, but no log is written for it.
                    for (int j = 0; j < payments.Count; j++)
                    {
                        var courierLogParams = new CreateCourierLogParams
                        {
                            OrderId = orderId,
                            IsOrderTransaction = true,
                            PaymentAmount = payments[j].Price,
                            PaymentMethodId = payments[j].PaymentMethodId,
                            CourierId = data.CourierId
                        };

                        // The shared context keeps the courier logs inside the same transaction as
                        // the order updates.
                        await _courierService.AddCourierLog(courierLogParams,context);
                    }
                }

                ProcessCheckManager.CheckUpdateError(await context.UpdateRangeAsyncExt(orderList));
                await transactionWrapper.CommitAsync();
            }
            catch (Exception e)
            {
                Log.Error(e, "CourierRepaymentAsync");
                await transactionWrapper.RollbackAsync();
                throw;
            }


            return result;
        }


        public async Task<ProcessResult> FreeOrderProductAsync(int orderProductId, OrderProductFreePatchDto data)
        {
            // A null data or a blank note falls back to the fixed default note text; a non-blank
            // note is kept as sent.
            var note = string.IsNullOrWhiteSpace(data?.StatusNote) ? "İkram edildi" : data.StatusNote;
            return await _FreeOrCancelOrderProductAsync(orderProductId, OrderItemStatusEnum.Free, note);
        }

        public async Task<ProcessResult> CancelOrderProductAsync(int orderProductId, OrderProductCancelPatchDto data)
        {
            // Unlike the free path, a missing note stays null. The cancel slip is printed only
            // after the item's own transaction has committed, and it is read through a fresh
            // context.
            var result = await _FreeOrCancelOrderProductAsync(orderProductId, OrderItemStatusEnum.Canceled, data?.StatusNote);
            if (result?.Status ?? false)
                await PrintOrderProductCancelReportAsync(orderProductId);
            return result;
        }

        public async Task<List<ItemProcessResult>> FreeOrCancelMultipleOrderProductAsync(OrderProductFreeOrCancelMultipleDto data, OrderItemStatusEnum orderItemStatus)
        {
            // Only Free and Canceled are accepted; any other status is rejected before a context
            // is opened.
            if (orderItemStatus != OrderItemStatusEnum.Free && orderItemStatus != OrderItemStatusEnum.Canceled)
                throw new ArgumentOutOfRangeException(nameof(orderItemStatus));

            if (!data.OrderProductIds.HasItems())
                throw new ArgumentException("Sipariş ürünleri seçilmedi");

            // All items share one context and one transaction: the first failing item rolls back
            // every change and rethrows, so a returned list only ever holds successful items.
            await using var ctx = _factory.CreateDbContext();
            var tx = ctx.BeginTransactionWrapper();
            var result = new List<ItemProcessResult>();
            var orderProducts = new List<OrderProduct>();
            // Read-only snapshot, loaded outside the try; it is used only as the event payload.
            var order = await ctx.Orders.AsNoTracking().FirstOrDefaultAsync(x => x.Id == data.OrderId);
            try
            {
                // Duplicate ids are processed once, so [5, 5, 7] yields two results.
                foreach (var orderProductId in data.OrderProductIds.Distinct())
                {
                    var itemResult = new ItemProcessResult(orderProductId);
                    // Marked successful before the item is processed; a failure throws instead of
                    // flipping this flag.
                    itemResult.SetSuccess();
                    result.Add(itemResult);

                    var orderProduct = await _FreeOrCancelOrderProductAsync(ctx, orderProductId, orderItemStatus, data.StatusNote);
                    orderProducts.Add(orderProduct);
                }

                await tx.CommitAsync();

                if (orderItemStatus == OrderItemStatusEnum.Canceled)
                {
                    var shouldPrint = result.Any(x => x.Success);
                    if (shouldPrint)
                    {
                        // Passes the ids as received; duplicates do no harm because the print
                        // helper keeps only the items that match them.
                        await PrintOrderProductCancelReportAsync(data.OrderProductIds, data.OrderId);
                    }
                }

                if (orderProducts.Count > 0)
                {
                    var eventType = orderItemStatus == OrderItemStatusEnum.Canceled
                        ? SmrEventTypes.OrderProductCancelled
                        : SmrEventTypes.OrderProductFree;

                    await _SendWebHookEvent(eventType, order, orderProducts);
                }
                
            }
            catch (Exception e)
            {
                Log.Error(e, "Can not free/cancel products");
                await tx.RollbackAsync();
                throw;
            }

            return result;
        }

        /// <summary>
        /// Finds the item's order in its own context and disposes that context before handing off
        /// to the array overload. An unknown id raises OrderProductNotFound.
        /// </summary>
        private async Task PrintOrderProductCancelReportAsync(int orderProductId)
        {
            OrderProduct orderProduct;
            using (var ctx = _factory.CreateDbContext())
            {
                orderProduct = await ctx.OrderProducts.Where(x => x.Id == orderProductId).FirstOrDefaultAsync();

                ProcessCheckManager.RaiseConditionalError(orderProduct==null, ErrorTypeEnum.OrderProductNotFound);
            }

            await PrintOrderProductCancelReportAsync(new[] { orderProduct.Id }, orderProduct.OrderId);
        }

        /// <summary>
        /// Prints the cancel kitchen slip for the given items of one order on the printers that
        /// print those products. Ids that are not items of the order are left out; when none is
        /// left, nothing is printed.
        /// </summary>
        private async Task PrintOrderProductCancelReportAsync(int[] orderProductIds, int orderId)
        {
            int organizationId;
            List<SelectForPrintOrderProductParams> printedProducts;
            // The query runs inside the using block, and the print service is called only after
            // the context is disposed.
            using (var ctx = _factory.CreateDbContext())
            {
                var order = await ctx.Orders.Where(x => x.Id == orderId).Select(x => new { x.OrganizationId }).FirstOrDefaultAsync();
                ProcessCheckManager.RaiseConditionalError(order == null, ErrorTypeEnum.OrderNotFound);
                organizationId = order.OrganizationId;

                // Filtering by orderId as well drops ids of items that belong to other orders.
                printedProducts = await ctx.OrderProducts
                    .Where(x => x.OrderId == orderId && orderProductIds.Contains(x.Id))
                    .Select(x => new SelectForPrintOrderProductParams
                    {
                        ProductId = x.ProductId,
                        OrderProductId = x.Id
                    })
                    .ToListAsync();
            }

            if (printedProducts.Count == 0) return;

            await _orderPrintService.GroupByForPrintOrderProductAsync(orderId, printedProducts, organizationId, orderCanceled: true);
        }

        private async Task<ProcessResult> _FreeOrCancelOrderProductAsync(int orderProductId, OrderItemStatusEnum orderItemStatus, string statusNote)
        {
            // Wraps the context-taking overload for a single item in its own context and
            // transaction.
            await using var ctx = _factory.CreateDbContext();
            var tx = ctx.BeginTransactionWrapper();
            try
            {
                var orderProduct = await _FreeOrCancelOrderProductAsync(ctx, orderProductId, orderItemStatus, statusNote);
                // Reads the item's order through the same context before the commit, so that it
                // can go into the webhook event.
                var order = ctx.Orders.FirstOrDefault(x => x.Id == orderProduct.OrderId);
                await tx.CommitAsync();

                var eventType = orderItemStatus == OrderItemStatusEnum.Canceled
                    ? SmrEventTypes.OrderProductCancelled
                    : SmrEventTypes.OrderProductFree;

                // The event is sent only after the commit; its type follows the requested status.
                await _SendWebHookEvent(eventType, orderProduct, order);

            }
            catch (Exception e)
            {
                Log.Error(e, "Can not cancel/free order product");
                await tx.RollbackAsync();
                throw;
            }

            // Success is returned only when no exception was raised; every failure was already
            // logged, rolled back and rethrown.
            return ProcessResult.Success();
        }
    }
}
