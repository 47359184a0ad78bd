/*
 * Moves selected order lines from one order to another order, either an existing one or one
 * created on the spot. It also assigns packet orders to a courier or takes them back, and holds a
 * helper that checks an order for payments. MoveOrderProductAsync validates and reassigns the
 * lines, saves both orders, recalculates their prices, updates table status and sets the new
 * order's number, all in one serializable transaction. Webhooks and reprints run only after the
 * commit, so a failure there is rethrown but cannot undo the move. PatchPacketOrderDeliveryAsync
 * updates every listed order in a single transaction.
 */
using System.Data;
using System.Linq.Expressions;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Serilog;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Utils;
using Bellavex.Restoran.Contracts;
using Bellavex.Restoran.Guids;

namespace Bellavex.Restaurant.Business.Services;

public partial class OrderService
{
    /// <summary>
    /// Returns the target order's detail. The organizationId filter applies to the order lines and
    /// the target order, so line ids from another organization are dropped silently and are not
    /// reported as missing.
    /// </summary>
    public async Task<ServiceResult<OrderDetailDto>> MoveOrderProductAsync(MoveOrderProductDto data, int organizationId)
    {
        await using var ctx = _factory.CreateDbContext();
        // Serializable isolation covers every read and write up to the commit, including a new
        // order created through _AddAsync on the same context.
        var tx = ctx.BeginTransactionWrapper(IsolationLevel.Serializable);
        
        // Duplicate ids are removed before the lookup, so [4, 4, 5] becomes [4, 5].
        var orderProductIds = data.OrderProductIds.Distinct().ToArray();

        // These are declared outside the try so the post-commit block and the final GetAsync can
        // still use them.
        Order? targetOrder = null;
        Order? sourceOrder = null;
        Table? targetTable = null;
        Table? sourceTable = null;

        try
        {
            // Order is included to supply the source order, and Features is included for the price
            // total checked below.
            var orderProducts = await ctx.OrderProducts
                .Include(x => x.Order)
                .Include(x => x.Features)
                .Where(x => orderProductIds.Contains(x.Id) && x.Order.OrganizationId == organizationId)
                .ToListAsync();
        
            ProcessCheckManager.RaiseConditionalError(orderProducts.Count == 0, ErrorTypeEnum.OrderProductNotFound);
            ProcessCheckManager.RaiseConditionalError(orderProducts.Count(x => x.Selected) > 0, ErrorTypeEnum.YouCanNotMoveProductOnWaitingSelection);
            // With all lines required to share one OrderId, the first line's Order stands as the
            // source for every line.
            ProcessCheckManager.RaiseConditionalError(orderProducts.GroupBy(x => x.OrderId).Count() > 1, ErrorTypeEnum.OrderProductsWithDifferentOrder);

            sourceOrder = orderProducts[0].Order;
            
            // This flag is kept so that an order number is assigned only to an order this call
            // creates.
            var moveToNewOrder = !data.TargetOrderId.HasValue;

            if(data.TargetOrderId is not null)
            {
                // Table is included so targetTable can be taken from the target order without a
                // second query.
                targetOrder = await ctx.Orders.Include(x => x.Table)
                    .Where(x => x.Id == data.TargetOrderId && x.OrganizationId == organizationId).FirstOrDefaultAsync();

                ProcessCheckManager.RaiseConditionalError(targetOrder is null,
                    ErrorTypeEnum.OrderNotFound);

                ProcessCheckManager.RaiseConditionalError(targetOrder.OrderStatusEnum is OrderStatusEnums.OrderClosed
                                                          or OrderStatusEnums.Deleted or
                                                          OrderStatusEnums.Canceled,
                    ErrorTypeEnum.OrderStatusInvalid);

                // The same-table check applies only when both orders have a table.
                ProcessCheckManager.RaiseConditionalError(
                    targetOrder.TableId is not null && sourceOrder.TableId is not null &&
                    targetOrder.TableId == sourceOrder.TableId,
                    ErrorTypeEnum.CanNotMoveProductSourceAndTargetTablesAreSame);

                targetTable = targetOrder.Table;
            }
            else
            {
                // When no target order is given, a table is loaded untracked. It is checked for
                // existence and sameness only when the new order is of the Serve type.
                targetTable = await ctx.Tables.Include(x => x.TableGroup).AsNoTracking().Where(x => x.Id == data.TableId)
                    .FirstOrDefaultAsync();

                if (data.TargetOrderType is OrderTypeEnums.Serve)
                {
                    ProcessCheckManager.RaiseConditionalError(targetTable is null,
                        ErrorTypeEnum.TableNotFound);

                    ProcessCheckManager.RaiseConditionalError(
                        sourceOrder.OrderTypeEnum is OrderTypeEnums.Serve &&
                        targetTable.Id == sourceOrder.TableId,
                        ErrorTypeEnum.CanNotMoveProductSourceAndTargetTablesAreSame);
                }

                // The new order is mapped from the move data, with its type forced to
                // TargetOrderType. It is created on ctx, so a later rollback removes it.
                var dto = _mapper.Map<OrderCreateDto>(data);
                dto.OrderTypeEnum = data.TargetOrderType;

                var svr = await _AddAsync(dto, organizationId, ctx);
                targetOrder = svr.Data;
            }

            // kaynak bakiyeden yüksek ise hataa basalım bunu 
            ProcessCheckManager.RaiseConditionalError(
                orderProducts.Sum(x => x.Price) + orderProducts.Sum(x => x.Features.Sum(f => f.AdditionalPrice)) >
                sourceOrder.RemainingPrice,
                ErrorTypeEnum.RemIsGreaterThanProductTotal);
            
            // The source status is checked only after a new target order may already exist; a
            // failure here rolls that creation back.
            ProcessCheckManager.RaiseConditionalError(sourceOrder.OrderStatusEnum is OrderStatusEnums.OrderClosed or
                    OrderStatusEnums.Canceled or
                    OrderStatusEnums.Deleted,
                ErrorTypeEnum.OrderStatusInvalid);


            // Reaching this point means the moved total did not exceed RemainingPrice. For
            // example, lines of 30 and 20 with one feature adding 5 give 55, which must be at most
            // the source's remaining price.
            orderProducts.ForEach(x => x.OrderId = targetOrder.Id);

            await ctx.UpdateRangeAsyncExt(orderProducts);

            // Only lines whose status is not Deleted count. If none remain, AnyAsync returns false
            // and the source order is marked Deleted.
            var srcOrderHasAnyNonCancelledOrRemovedProduct = await ctx.OrderProducts
                .AsNoTracking()
                .Where(x => x.OrderId == sourceOrder.Id)
                .AnyAsync(x => x.StatusId != (int)OrderItemStatusEnum.Deleted);
            
            if (!srcOrderHasAnyNonCancelledOrRemovedProduct)
            {
                sourceOrder.OrderStatusEnum = OrderStatusEnums.Deleted;
            }
            
            // The source table is null for an order without a table, and the label then falls back
            // to the order type description.
            sourceTable = await ctx.Tables.Include(x => x.TableGroup).AsNoTracking().Where(x => x.Id == sourceOrder.TableId).FirstOrDefaultAsync();

            // An order 12 at a table named A1 gives the label "#12 A1".
            var from = $"#{sourceOrder.Id} {(sourceTable is not null ? sourceTable.Name : sourceOrder.OrderTypeEnum.GetDescription())}";
            var to = $"#{targetOrder.Id} {(targetTable is not null ? targetTable.Name : targetOrder.OrderTypeEnum.GetDescription())}";

            // The target's StatusNote is replaced, not appended: the move line comes first and the
            // caller's note follows on the next line.
            targetOrder.StatusNote = $"Taşıma: {from} -> {to}\r\n{data.Note}";

            targetOrder.LastEditedByClientName = _currentUser.AppClientName;

            // The returned entity replaces the local reference before CheckUpdateError inspects
            // it.
            targetOrder = await ctx.UpdateAndLogChangesAsync(targetOrder);
            ProcessCheckManager.CheckUpdateError(targetOrder);

            sourceOrder = await ctx.UpdateAndLogChangesAsync(sourceOrder);
            ProcessCheckManager.CheckUpdateError(sourceOrder);

            // Both totals are recomputed because lines have left one order and joined the other.
            await _RecalculateOrderPricesAsync(ctx, sourceOrder.Id);
            await _RecalculateOrderPricesAsync(ctx, targetOrder.Id);

            // The source table gets a null time and the target table the current local time. A
            // null table id is passed through unchanged.
            await _UpdateTableStatusAsync(ctx, sourceTable?.Id, null, true);
            await _UpdateTableStatusAsync(ctx, targetTable?.Id, DateTime.Now, true);

            if (moveToNewOrder)
            {
                await _SetOrderNo(ctx, targetOrder.Id);
            }
                
            await tx.CommitAsync();
        }
        catch (System.Exception exception)
        {
            // Any failure above is logged, the whole move is rolled back, and the error is
            // rethrown.
            Serilog.Log.Error(exception, "Error while moving order products");
            await tx.RollbackAsync();
            throw;
        }

        // These steps run after the commit, so an exception here reaches the caller even though
        // the move has been saved.
        try
        {
            await _SendWebHookEvent(SmrEventTypes.OrderProductMoved, targetOrder);
            await _SendWebHookEvent(SmrEventTypes.OrderProductMoved, sourceOrder);
            
            // The source is reprinted only on request. The target reprint is always attempted and
            // limited to the requested line ids.
            if (data.ReprintSourceOrder)
            {
                await ReprintMovedOrderAsync(sourceOrder.Id, sourceOrder.OrganizationId,
                    data.ReprintMovedOrder,
                    sourceTable?.Id);
            }

            await ReprintMovedOrderAsync(targetOrder.Id, targetOrder.OrganizationId,
                data.ReprintMovedOrder, targetTable?.Id,
                data.OrderProductIds);
        }

        catch (Exception e)
        {
            Serilog.Log.Error(e, "Error performing move order post commit operations");
            throw;
        }

        // The result is reloaded by id, so it reflects the committed state rather than the tracked
        // entity.
        return await GetAsync(targetOrder.Id, null);
    }

    /// <summary>
    /// Orders without a table are never printed. Mode Always prints, mode Ask prints only when the
    /// caller's flag is true, and any other mode prints nothing. An unknown organization yields the
    /// enum's default value.
    /// </summary>
    private async Task ReprintMovedOrderAsync(int orderId, int organizationId, bool reprintMovedOrder, int? tableId, int[]? productIds = null)
    {
        if (tableId is null)
        {
            return;
        }

        // A separate context is used so the print query does not share the move's context.
        await using var ctx = _factory.CreateDbContext();

        var moveReprintMode = await ctx.Organizations.Where(x => x.Id == organizationId)
            .Select(x => x.MovedOrderReprintMode).FirstOrDefaultAsync();

        if (moveReprintMode is MovedOrderReprintModes.Always || moveReprintMode is MovedOrderReprintModes.Ask && reprintMovedOrder)
        {
            await _orderPrintService.PrintOrderReportAsync(orderId, organizationId, productIds, null,
                true, tableId);
        }
    }

    /// <summary>
    /// Every order is validated and changed in the loop, then all are saved in one update. Any
    /// exception rolls back every order, and on success an empty ProcessResult is returned.
    /// </summary>
    public async Task<ProcessResult> PatchPacketOrderDeliveryAsync(PacketOrderPachDeliveryDto data)
    {
        await using var context = _factory.CreateDbContext();

        var processResult = new ProcessResult();

        var transactionWrapper = context.BeginTransactionWrapper();
        
         var orders = new List<Order>();
         
         try
         {
             foreach (var id in data.OrderIds)
             {
                 var order = await context.Orders.Where(x => x.Id == id).FirstOrDefaultAsync();
                 if (order.OrderTypeEnum != OrderTypeEnums.Packet)
                 {
                     ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.NotPacketOrder);
                 }

                 // Orders with no courier or with the same courier pass; an order held by a
                 // different courier is rejected.
                 if (order.CourierId is not null && order.CourierId != data.CourierId)
                 {
                     ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.OtherCourierOrder);                    
                 }

                 order.CheckStatusAndThrowIfCanNotUpdate();
                 
                 int orderStatusId;

                 // Eğer paket sipariş kurye tarafından teslim alınmış ise
                 if (data.TakeOver)
                 {
                     orderStatusId = 5;
                     // The courier's name and last name are copied onto the order so it keeps them
                     // without a lookup.
                     var courier = await _courierService.GetAsync(data.CourierId);
                     order.CourierId = data.CourierId;
                     order.CourierName = courier.Data.Name;
                     order.CourierLastName = courier.Data.LastName;
                     order.OrderStatusId = orderStatusId;
                 }
                 // Eğer paket sipariş kurye üzerinden geri alınmış ise
                 else
                 {
                     orderStatusId = 1;
                     order.CourierId = null;
                     order.CourierName = null;
                     order.CourierLastName = null;
                     order.OrderStatusId = orderStatusId;
                 }

                 orders.Add(order);

                 // History is recorded for each order as it changes, inside the same transaction
                 // as the batch update.
                 await _AddOrderHistoryAsync(context, order);
             }
             
             ProcessCheckManager.CheckUpdateError(await context.UpdateRangeAsyncExt(orders));
             await transactionWrapper.CommitAsync();
             
             return processResult;
         }
         catch
         {
             await transactionWrapper.RollbackAsync();
             throw;
         }
    }

    #region helpers

    /// <summary>
    /// Does nothing when _checkPaymentProcess is off. Otherwise any payment on the order whose type
    /// is not Free raises OrderHasPayment.
    /// </summary>
    private async Task _CheckPaymentProcess(int orderId, PrisarelContext context)
    {
        if (!_checkPaymentProcess) return;

        if(await context.Payments.AnyAsync(x => x.OrderId == orderId && x.PaymentTypeId != (int)PaymentTypeEnum.Free))
        {
            ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.OrderHasPayment);
        }
    }

    #endregion helpers

   
}
