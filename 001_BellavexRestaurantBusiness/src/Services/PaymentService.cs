/*
 * Records, lists, cancels and edits payments against restaurant orders, keeping the order's
 * running totals (TotalPrice, TotalPaidPrice, SubDiscountPrice, TotalRound) in step with each
 * payment's type. Each public method opens its own context from the factory. Add, cancel and
 * update write payment and order inside a transaction wrapper. Add and cancel publish a webhook
 * event only after commit, and a failed send is only logged. The same mapping from payment type to
 * order totals is applied in _AddAsync, reversed in CancelPaymentAsync and reversed then reapplied
 * in UpdateAsync, so a change to one mapping has to be mirrored in the others.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restoran.Contracts;
using Serilog;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Business.Config;

namespace Bellavex.Restaurant.Business.Services;

public class PaymentService
{
    /// <summary>
    /// Each public method creates and disposes its own context from this factory, so no context or
    /// tracked entity is shared between calls.
    /// </summary>
    private readonly DbContextFactory _factory;
    /// <summary>
    /// Used only after a transaction has committed, so events describe data that is already saved.
    /// </summary>
    private readonly WebHookProducer _webHookProducer;
    private readonly IMapper _mapper;
    /// <summary>
    /// Supplies the client name and uuid that are added to every webhook payload sent here.
    /// </summary>
    private readonly ICurrentUser _currentUser;

    public PaymentService(DbContextFactory factory, WebHookProducer webHookProducer, IMapper mapper, ICurrentUser currentUser)
    {
        _factory = factory;
        _webHookProducer = webHookProducer;
        _mapper = mapper;
        _currentUser = currentUser;
    }

    /// <summary>
    /// Siparişe ait ödemeleri getirir.
    /// </summary>
    /// <param name="orderId">Siparişe ait Id</param> 
    /// <param name="prm">Ödeme ile ilgili parametreler</param> 
    public async Task<ServiceResult<List<PaymentDto>>> GetAllAsync(int orderId, PaymentGetAllParams prm)
    {
        await using var context = _factory.CreateDbContext();
        var result = new ServiceResult<List<PaymentDto>>();
        // Payments are first scoped to the order; Filter can only narrow this set further.
        var query = context.Payments.Where(x => x.OrderId == orderId).AsQueryable();
        query = Filter(query, prm);
        result.Data = _mapper.Map<List<PaymentDto>>(await query.ToListAsync());
        result.Data.CheckGetAllError(ErrorTypeEnum.PaymentNotFound);
        return result;
    }

    public async Task<ServiceResult<List<PaymentTypeDto>>> GetAllPaymentTypeAsync()
    {
        await using var context = _factory.CreateDbContext();
        var result = new ServiceResult<List<PaymentTypeDto>>
        {
            Data = _mapper.Map<List<PaymentTypeDto>>(await context.PaymentTypes.ToListAsync())
        };
        result.Data.CheckGetAllError(ErrorTypeEnum.PaymentTypeNotFound);
        return result;
    }

    /// <summary>
    /// Each id greater than zero adds an equality condition, and the conditions combine as AND;
    /// zero or a negative id leaves that column unfiltered. Example: PaymentTypeId 3 with the other
    /// two ids 0 returns only that order's type-3 payments.
    /// </summary>
    private IQueryable<Payment> Filter(IQueryable<Payment> query, PaymentGetAllParams prm)
    {
        if (prm.PaymentTypeId > 0)
        {
            query = query.Where(x => x.PaymentTypeId == prm.PaymentTypeId);
        }
        if (prm.PaymentMethodId > 0)
        {
            query = query.Where(x => x.PaymentMethodId == prm.PaymentMethodId);
        }
        if (prm.PaymentToolId > 0)
        {
            query = query.Where(x => x.PaymentToolId == prm.PaymentToolId);
        }
        return query;
    }

    /// <summary>
    /// Siparişe ödeme yapar.
    /// </summary>
    /// <param name="data">Ödeme bilgileri</param>
    public async Task<ProcessResult> AddAsync(PaymentListCreateDto data)
    {
        await using var context = _factory.CreateDbContext();
        // The wrapper spans every write in _AddAsync, including the order total update and the
        // order product selection, so they all commit or roll back together.
        await using var tx = context.BeginTransactionWrapper();
        try
        {
            var result = await _AddAsync(data, context);
            // Commit comes before the webhook, so a failed send is caught by the inner block and
            // never undoes the saved payments.
            await tx.CommitAsync();
            try
            {
                // The payload carries the whole request, including the OrderProductIds, together
                // with the calling client's identity.
                var e = SmrEvent.Create(SmrEventTypes.PaymentReceived, new { data, appClientName = _currentUser.AppClientName, appClientUuid = _currentUser.AppClientUuid });
                await _webHookProducer.SendAsync(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Can not send payment received event");
            }
            return result;
        }
        catch (Exception e)
        {
            // Reached for any failure in _AddAsync or the commit; the transaction is rolled back
            // and the exception is rethrown to the caller.
            Log.Error(e, "Can not add payment");
            await tx.RollbackAsync();
            throw;
        }
    }

    /// <summary>
    /// Runs inside the caller's transaction and context. It validates the order, builds one Payment
    /// row per requested payment, adjusts the tracked order's totals as it goes, then saves the
    /// rows, the order and the selected order products.
    /// </summary>
    private async Task<ProcessResult> _AddAsync(PaymentListCreateDto data, PrisarelContext context)
    {
        var result = new ProcessResult();
        context.CheckContextError();
        var order = await context.Orders.FirstOrDefaultAsync(x => x.Id == data.OrderId);
        order.CheckGetError(ErrorTypeEnum.OrderNotFound);
        // Rejects orders whose status does not allow new payments before anything is built or
        // saved.
        order.CheckStatusAndThrowIfCanNotAddPayment();

        // Employee, methods, tools and types are each loaded once here and then looked up in
        // memory for every payment in the loop.
        var employee = await context.Users.Where(x => x.Id == data.EmployeeId).Select(x => new { x.Name, x.LastName }).FirstOrDefaultAsync();
        var paymentMethods = await context.PaymentMethods.Select(x => new { x.Id, x.Name }).ToListAsync();
        var paymentTools = await context.PaymentTools.Select(x => new { x.Id, x.Name, x.PaymentMethodId }).ToListAsync();
        var paymentTypes = await context.PaymentTypes.Select(y => new { y.Id, y.Name }).ToListAsync();
        var payments = new List<Payment>();
        foreach (var payment in data.Payments)
        {
            // Recomputed on every iteration because earlier payments in the same request have
            // already changed the order totals. Example: TotalPrice 100, TotalPaidPrice 0, two
            // card payments of 60: the first sees 100 remaining and passes, TotalPaidPrice becomes
            // 60, and the second sees 40 and throws PaidMoreThanRemaining.
            var unpaidOrderAmount = order.TotalPrice - order.TotalPaidPrice;
            // Only payments whose requested PaymentMethodId is Cash skip the remaining-amount
            // check; the method of a chosen payment tool plays no part in this test.
            if (payment.PaymentMethodId != (int)PaymentMethodEnum.Cash && payment.Price > unpaidOrderAmount)
            {
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.PaidMoreThanRemaining);
            }

            // Employee names, the configured currency code and the order's EndOfDayId are copied
            // onto the row.
            var ev = new Payment
            {
                Price = payment.Price,
                PaymentTypeId = payment.PaymentTypeId,
                PaymentMethodId = payment.PaymentMethodId,
                CurrencyUnit = AppConfig.CurrencyUnitCode,
                OrderId = data.OrderId,
                EmployeeId = data.EmployeeId,
                EmployeeName = employee.Name,
                CreateDate = DateTime.Now,
                UpdateDate = DateTime.Now,
                EmployeeLastName = employee.LastName,
                EndOfDayId = order.EndOfDayId
            };

            int paymentMethodId;
            // When a tool is given, the method name is taken from the tool's own PaymentMethodId,
            // while the row still stores the PaymentMethodId from the request.
            if (payment.PaymentToolId > 0)
            {
                var paymentTool = paymentTools.FirstOrDefault(x => x.Id == payment.PaymentToolId);
                ev.PaymentToolName = paymentTool.Name;
                ev.PaymentToolId = paymentTool.Id;
                paymentMethodId = paymentTool.PaymentMethodId;
            }
            else
            {
                paymentMethodId = payment.PaymentMethodId;

                ev.PaymentToolName = null;
                ev.PaymentToolId = null;
            }

            var paymentType = paymentTypes.FirstOrDefault(x => x.Id == payment.PaymentTypeId);
            var paymentMethod = paymentMethods.FirstOrDefault(x => x.Id == paymentMethodId);
            ev.PaymentMethodName = paymentMethod.Name;
            ev.PaymentTypeName = paymentType.Name;
            payments.Add(ev);

            // Price is added exactly as given, so its sign decides whether a total rises or falls.
            // A type with no case here is saved as a row but leaves every total unchanged.
            switch (payment.PaymentTypeId)
            {
                case (int)PaymentTypeEnum.Discount:
                    order.TotalPrice += payment.Price;
                    order.SubDiscountPrice += payment.Price;
                    break;
                case (int)PaymentTypeEnum.Increase:
                    order.TotalPrice += payment.Price;
                    break;
                case (int)PaymentTypeEnum.Payment:
                    order.TotalPaidPrice += payment.Price;
                    break;
                case (int)PaymentTypeEnum.Round:
                    order.TotalRound += payment.Price;
                    order.TotalPrice += payment.Price;
                    break;
                case (int)PaymentTypeEnum.PaymentForProduct:
                case (int)PaymentTypeEnum.TipPayment:
                    order.TotalPaidPrice += payment.Price;
                    break;
            }
        }

        (await context.AddRangeAsyncExt(payments)).CheckRangeSaveError();

        // Set on the first payment and never cleared here.
        if (!order.PaymentProcessStarted)
        {
            order.PaymentProcessStarted = true;
        }

        (await context.UpdateAndLogChangesAsync(order)).CheckUpdateError();
        // Runs after the order update in the same context, so selection of order products is
        // committed or rolled back with the payments.
        await UpdateSelectedOrderProduct(data.OrderProductIds, context);

        return result;
    }

    /// <summary>
    /// Marks each listed order product as Selected and saves them as one range update through the
    /// caller's context and transaction.
    /// </summary>
    private async Task<ProcessResult> UpdateSelectedOrderProduct(int[] orderProductIds, PrisarelContext context)
    {
        var result = new ProcessResult();

        // An empty id array returns at once without touching the database.
        if (orderProductIds.Length == 0) return result;

        var orderProductList = new List<OrderProduct>();
        foreach (var pid in orderProductIds)
        {
            // Each id is fetched with its own query, so the number of round trips grows with the
            // length of the array.
            var orderProduct = await context.OrderProducts.Where(x => x.Id == pid).FirstOrDefaultAsync();
            orderProduct.Selected = true;
            orderProductList.Add(orderProduct);
        }
        (await context.UpdateRangeAsyncExt(orderProductList)).CheckRangeUpdateError();

        return result;
    }

    /// <summary>
    /// Siparişe ait yapılan ödemeyi geri alma (iptal)
    /// </summary>
    public async Task<ProcessResult> CancelPaymentAsync(int paymentId)
    {
        await using var context = _factory.CreateDbContext();
        var result = new ProcessResult();
        // Unlike UpdateAsync, the id check and both reads happen inside the try, so their failures
        // are also logged and rolled back.
        await using var tx = context.BeginTransactionWrapper();

        try
        {
            paymentId.CheckIdError();
            var payment = await context.Payments
                .Where(x => x.Id == paymentId)
                .FirstOrDefaultAsync();
            payment.CheckGetError(ErrorTypeEnum.PaymentNotFound);

            var order = await context.Orders.Where(x => x.Id == payment.OrderId).FirstOrDefaultAsync();
            order.CheckGetError(ErrorTypeEnum.OrderNotFound);
            // Rejects orders whose status does not allow cancelling a payment before any total
            // changes.
            order.CheckStatusAndThrowIfCanNotCancelPayment();

            // Each branch undoes what _AddAsync applied for that type. A payment already of type
            // Cancel matches no branch, so it leaves all totals unchanged.
            if (payment.PaymentTypeId == PaymentTypeEnum.Discount.GetHashCode())
            {
                order.TotalPrice += -1 * payment.Price;
                order.SubDiscountPrice += -1 * payment.Price;
            }
            else if (payment.PaymentTypeId == PaymentTypeEnum.Increase.GetHashCode())
            {
                order.TotalPrice -= payment.Price;
            }
            else if (payment.PaymentTypeId == PaymentTypeEnum.Payment.GetHashCode())
            {
                order.TotalPaidPrice -= payment.Price;
            }
            else if (payment.PaymentTypeId == (int)PaymentTypeEnum.Round)
            {
                order.TotalPrice -= payment.Price;
                order.TotalRound -= payment.Price;
            }
            else if (payment.PaymentTypeId == (int)PaymentTypeEnum.TipPayment)
            {
                order.TotalPaidPrice -= payment.Price;
            }
            else if (payment.PaymentTypeId == (int)PaymentTypeEnum.PaymentForProduct)
            {
                order.TotalPaidPrice += -1 * payment.Price;
            }

            // The payment row is kept and retyped as Cancel rather than deleted, so it stays in
            // GetAllAsync results under the Cancel type.
            var paymentTypeName = await context.PaymentTypes
                .Where(x => x.Id == (int)PaymentTypeEnum.Cancel)
                .Select(x => x.Name)
                .FirstOrDefaultAsync();

            payment.PaymentTypeId = (int)PaymentTypeEnum.Cancel;
            payment.PaymentTypeName = paymentTypeName;

            (await context.UpdateAndLogChangesAsync(payment)).CheckUpdateError();
            (await context.UpdateAndLogChangesAsync(order)).CheckUpdateError();
            // The event sent after commit carries the recalculated order totals, and a failed send
            // is only logged.
            await tx.CommitAsync();
            try
            {
                await _webHookProducer.SendAsync(SmrEvent.Create(SmrEventTypes.PaymentCancelled, new
                {
                    paymentId = payment.Id,
                    orderId = payment.OrderId,
                    orderTableId = order.TableId,
                    subTotalPrice = order.SubTotalPrice,
                    totalPrice = order.TotalPrice,
                    totalPaidPrice = order.TotalPaidPrice,
                    totalRound = order.TotalRound,
                    totalTaxAmount = order.TotalTaxAmount,
                    subDiscountPrice = order.SubDiscountPrice,
                    appClientName = _currentUser.AppClientName,
                    appClientUuid = _currentUser.AppClientUuid
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Can not send payment cancelled event");
            }
        }
        catch (Exception e)
        {
            Log.Error(e, "Can not cancel payment");
            await tx.RollbackAsync();
            throw;
        }

        return result;
    }

    /// <summary>
    /// Yapılan ödemeyi günceller.
    /// </summary>
    /// <param name="paymentId">Ödemeye ait Id</param>
    /// <param name="data">Ödeme bilgisi</param>
    public async Task<ProcessResult> UpdateAsync(int paymentId, PaymentUpdateDto data)
    {
        await using var context = _factory.CreateDbContext();
        var result = new ProcessResult();
        
        // The id and both reads are checked before the transaction opens, outside any try block.
        paymentId.CheckIdError();
        var payment = await context.Payments.FirstOrDefaultAsync(x => x.Id == paymentId);
        payment.CheckGetError(ErrorTypeEnum.PaymentNotFound);

        var order = await context.Orders.FirstOrDefaultAsync(x => x.Id == payment.OrderId);
        order.CheckGetError(ErrorTypeEnum.OrderNotFound);
        // All writes below run inside this transaction.
        await using var tx = context.BeginTransactionWrapper();

        // Removes the effect of the stored payment using its old type and price, the same
        // adjustments CancelPaymentAsync makes, before the new values are taken.
        switch (payment.PaymentTypeId)
        {
            case (int)PaymentTypeEnum.Discount:
                order.TotalPrice -= payment.Price;
                order.SubDiscountPrice -= payment.Price;
                break;
            case (int)PaymentTypeEnum.Increase:
                order.TotalPrice -= payment.Price;
                break;
            case (int)PaymentTypeEnum.Payment:
            case (int)PaymentTypeEnum.PaymentForProduct:
            case (int)PaymentTypeEnum.TipPayment:
                order.TotalPaidPrice -= payment.Price;
                break;
            case (int)PaymentTypeEnum.Round:
                order.TotalRound -= payment.Price;
                order.TotalPrice -= payment.Price;
                break;
        }

        // Only method, type, price and their names change; PaymentToolId and PaymentToolName keep
        // their stored values.
        payment.PaymentMethodId = data.PaymentMethodId;
        payment.PaymentTypeId = data.PaymentTypeId;
        payment.Price = data.Price;
        payment.PaymentTypeName = await context.PaymentTypes.Where(x => x.Id == data.PaymentTypeId).Select(x => x.Name).FirstOrDefaultAsync();
        payment.PaymentMethodName = await context.PaymentMethods.Where(x => x.Id == data.PaymentMethodId).Select(x => x.Name).FirstOrDefaultAsync();

        // Applies the new type and price as _AddAsync would. Example: a Payment of 50 changed to a
        // Discount of 20 lowers TotalPaidPrice by 50 in the first switch, then raises TotalPrice
        // and SubDiscountPrice by 20 here.
        switch (payment.PaymentTypeId)
        {
            case (int)PaymentTypeEnum.Discount:
                order.TotalPrice += payment.Price;
                order.SubDiscountPrice += payment.Price;
                break;
            case (int)PaymentTypeEnum.Increase:
                order.TotalPrice += payment.Price;
                break;
            case (int)PaymentTypeEnum.Payment:
            case (int)PaymentTypeEnum.PaymentForProduct:
            case (int)PaymentTypeEnum.TipPayment:
                order.TotalPaidPrice += payment.Price;
                break;
            case (int)PaymentTypeEnum.Round:
                order.TotalRound += payment.Price;
                order.TotalPrice += payment.Price;
                break;
        }

        (await context.UpdateAndLogChangesAsync(payment)).CheckUpdateError();
        (await context.UpdateAndLogChangesAsync(order)).CheckUpdateError();
        // Unlike add and cancel, no webhook event is sent after an update.
        await tx.CommitAsync();
        return result;
    }
}
