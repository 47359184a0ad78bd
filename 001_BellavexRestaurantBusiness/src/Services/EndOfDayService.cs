/*
 * Runs the restaurant's business day: it opens a day record whose order-number counters are copied
 * from the organization, closes it, and reads day records. Opening and closing each run in one
 * serializable transaction on a fresh context. That context is passed to the payment, sales and
 * material services, so their writes are committed or rolled back together with the day change.
 * Active orders not yet flagged by a day close are attached to each newly opened day, and orders
 * closed or canceled within a day are flagged when it closes. After a day opens, a
 * per-calendar-day sequence number is set in a second transaction.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Serilog;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.IncomeExpense;
using Bellavex.Restaurant.Business.Services.IncomeExpense.Params;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace Bellavex.Restaurant.Business.Services;

public class EndOfDayService
{
  private readonly DbContextFactory _factory;
  private readonly SalesTransactionService _salesTransactionService;
  private readonly PaymentTransactionService _paymentTransactionService;
  private readonly IncomeExpenseService _incomeExpenseService;
  private readonly MaterialTransactionService _materialTransactionService;
  private readonly IMapper _mapper;


  public EndOfDayService(
    DbContextFactory factory,
    IMapper mapper,
    SalesTransactionService salesTransactionService,
    MaterialTransactionService materialTransactionService,
    PaymentTransactionService paymentTransactionService,
    IncomeExpenseService incomeExpenseService
  )
  {
    _factory = factory;
    _mapper = mapper;
    _salesTransactionService = salesTransactionService;
    _materialTransactionService = materialTransactionService;
    _paymentTransactionService = paymentTransactionService;
    _incomeExpenseService = incomeExpenseService;
  }

  public async Task<ServiceResult<EndOfDayDto>> StartDayAsync(EndOfDayStartDto data, int organizationId)
  {
    EndOfDay endOfDay = null;
    await using var ctx = _factory.CreateDbContext();
    // Serializable isolation keeps two concurrent starts from both passing the open-day check and
    // inserting two open days.
    var transactionWrapper = ctx.BeginTransactionWrapper(IsolationLevel.Serializable);

    // This runs before the try block, and SingleAsync throws when no organization has this id.
    var org = await ctx.Organizations.SingleAsync(x => x.Id == organizationId);

    try
    {
      // Any open day in the table raises AvailableOpenDay, whatever its organization.
      if ((await ctx.EndOfDays.Where(x => x.Open == true).ToListAsync()).Count != 0)
      {
        ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.AvailableOpenDay);
      }
      // EndDate stays null until EndDayAsync closes the day, and the four counters start from the
      // organization's configured start values.
      endOfDay = new EndOfDay
      {
        Open = true,
        StartDateNote = data.StartDateNote,
        OrganizationId = organizationId,
        StartDate = DateTime.Now,
        EndDate = null,
        MaxOrderNo = org.MaxOrderNoStart,
        PacketMaxOrderNo = org.PacketMaxOrderNoStart,
        ServeMaxOrderNo = org.ServeMaxOrderNoStart,
        ComeGetMaxOrderNo = org.ComeGetMaxOrderNoStart
      };

      endOfDay = await ctx.AddAsyncExt(endOfDay);
      ProcessCheckManager.CheckSaveError(endOfDay);

      //Endday ile birlikte kapatılan ve collectPayment yapılmayıp end of daye eklenen orderları kendisine dahil et
      var orders = await ctx.Orders.Where(x => x.OrderStatusId != (int)OrderStatusEnums.OrderClosed && x.OrderStatusId != (int)OrderStatusEnums.Canceled && x.DoEndOfDay == false).ToListAsync();
      // This matches orders that are neither closed nor canceled and were not flagged by an
      // earlier EndDayAsync, so an order left open when one day closes is attached to the next
      // day.
      if (orders.Count > 0)
      {
        foreach (var item in orders)
        {
          item.EndOfDayId = endOfDay.Id;
        }

        ProcessCheckManager.CheckRangeUpdateError(await ctx.UpdateRangeAsyncExt(orders));

      }

      // The payment move uses the same context, so it is committed or rolled back together with
      // the new day and the order reassignment.
      await _paymentTransactionService.MoveOpenOrderPaymentsToDayAsync(ctx, endOfDay.Id, organizationId);

      await transactionWrapper.CommitAsync();
    }
    catch
    {
      await transactionWrapper.RollbackAsync();
      throw;
    }

    // This runs after the commit in its own transaction, so if it throws, the day stays open
    // without a DailyNo and the exception reaches the caller.
    await _SetDailyNo(endOfDay);

    // The day is read back through a new context, and the transferred-payments total is added to
    // the DTO only, not stored on the entity.
    var result = await GetAsync(endOfDay.Id);
    result.Data.OpenOrderTransferPaymentsTotal = await _paymentTransactionService.GetOpenOrderPaymentsTransferredToEndOfDayAsync(endOfDay.Id, organizationId);
    return result;
  }

  private async Task _SetDailyNo(EndOfDay entity)
  {
    // Precondition: the entity must exist and must not already have a number, so a day is never
    // renumbered.
    ProcessCheckManager.RaiseConditionalError(entity is null || entity.DailyNo.HasValue, ErrorTypeEnum.ItemProcessError);

    var today = DateTime.Today;

    await using var ctx = _factory.CreateDbContext();
    var transactionWrapper = ctx.BeginTransactionWrapper(IsolationLevel.Serializable);
    try
    {
      // Only days started since midnight today that already have a number are counted. If today's
      // days hold 1 and 2, this gives 3, and with none it gives 0 + 1 = 1.
      int newDailyNo = ((await ctx.EndOfDays
                                    .Where(x => x.StartDate >= today)
                                    .Where(x => x.DailyNo != null)
                                    .OrderByDescending(x => x.DailyNo)
                                    .FirstOrDefaultAsync()
                              )?.DailyNo ?? 0) + 1;

      entity.DailyNo = newDailyNo;

      // The entity was loaded by the context in StartDayAsync, which is already disposed, so it is
      // saved through this new context.
      await ctx.UpdateAsyncExt(entity);

      await transactionWrapper.CommitAsync();
    }
    catch (Exception e)
    {
      Log.Error(e, "Can not set daily no for " + nameof(EndOfDay) + " entity");
      await transactionWrapper.RollbackAsync();
      throw;
    }
  }

  public async Task<ServiceResult<List<EndOfDayDto>>> GetAllAsync(EndOfDayGetAllParams prm)
  {
    await using var context = _factory.CreateDbContext();

    var result = new ServiceResult<List<EndOfDayDto>>();
    var entityQuery = context.EndOfDays.AsQueryable();

    // No organization filter is applied here, so days of all organizations are returned.
    entityQuery = Filter(entityQuery, prm);

    result.Data = _mapper.Map<List<EndOfDayDto>>(await entityQuery.ToListAsync());
    // An empty list raises EndOfDayNotFound instead of returning no data.
    ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.EndOfDayNotFound);
    return result;
  }

  private IQueryable<EndOfDay> Filter(IQueryable<EndOfDay> query, EndOfDayGetAllParams prm)
  {

    // A null Open returns open and closed days alike.
    if (prm.Open.HasValue)
    {
      query = query.Where(x => x.Open == prm.Open);
    }
    return query;
  }

  public async Task<ServiceResult<EndOfDayDto>> GetStartDay(int organizationId)
  {
    await using var context = _factory.CreateDbContext();
    var result = new ServiceResult<EndOfDayDto>
    {
      Data = _mapper.Map<EndOfDayDto>(await context
                                          .EndOfDays
                                          .Where(x => x.Open)
                                          .Where(x => x.OrganizationId == organizationId)
                                          .FirstOrDefaultAsync())
    };
    // If the organization has no open day, EndOfDayNotFound is raised.
    ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.EndOfDayNotFound);
    return result;
  }

  public async Task<ServiceResult<List<EndOfDayDto>>> GetClosedEndOfDayBetweenDate(DateTime startDate, DateTime endDate, int organizationId)
  {
    await using var context = _factory.CreateDbContext();
    var result = new ServiceResult<List<EndOfDayDto>>();
    // Both date bounds are inclusive on StartDate, and no not-found check follows, so an empty
    // list is a normal result.
    var list = await context.EndOfDays.Where(x => x.StartDate >= startDate && x.StartDate <= endDate && x.Open == false && x.OrganizationId == organizationId).ToListAsync();

    result.Data = _mapper.Map<List<EndOfDayDto>>(list);
    return result;
  }

  public async Task<ServiceResult<EndOfDayDto>> GetAsync(int id)
  {
    await using var context = _factory.CreateDbContext();
    
    var result = new ServiceResult<EndOfDayDto>()
    {
      Data = _mapper.Map<EndOfDayDto>(await context.EndOfDays.Where(x => x.Id == id).FirstOrDefaultAsync())
    };
    // A missing id raises EndOfDayNotFound, which StartDayAsync and EndDayAsync also depend on
    // when they read the day back.
    ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.EndOfDayNotFound);
    return result;
  }

  public async Task<ServiceResult<EndOfDayDto>> EndDayAsync(EndOfDayEndDto data, int organizationId)
  {
    EndOfDay endOfDay;
    await using var ctx = _factory.CreateDbContext();

    var transactionWrapper = ctx.BeginTransactionWrapper(IsolationLevel.Serializable);
    try
    {
      // The open day is picked for the given organization only.
      endOfDay = await ctx.EndOfDays.FirstOrDefaultAsync(x => x.Open == true && x.OrganizationId == organizationId);

      // When the organization has no open day, the error is raised inside the try block, so the
      // transaction is rolled back and the error is logged.
      ProcessCheckManager.RaiseConditionalError(endOfDay == null, ErrorTypeEnum.EndOfDayNotFound);

      //CollectPayment yapılmayıp End of daye eklenen orderları bulup toplatıyoruz
      var orders = await ctx.Orders.Where(x => (x.OrderStatusId == (int)OrderStatusEnums.OrderClosed || x.OrderStatusId == (int)OrderStatusEnums.Canceled) && x.EndOfDayId == endOfDay.Id).ToListAsync();
      // Only this day's closed or canceled orders get DoEndOfDay set. Active orders keep false and
      // are attached to the next day by StartDayAsync.
      if (orders.Count > 0)
      {
        foreach (var item in orders)
        {
          item.DoEndOfDay = true;
        }

        ProcessCheckManager.CheckRangeUpdateError(await ctx.UpdateRangeAsyncExt(orders));

      }


      // These three fields are changed together to close the day, and UpdateAndLogChangesAsync
      // then saves them through the logging update path.
      endOfDay.Open = false;
      endOfDay.EndDateNote = data.EndDateNote;
      endOfDay.EndDate = DateTime.Now;

      endOfDay = await ctx.UpdateAndLogChangesAsync(endOfDay);
      ProcessCheckManager.CheckUpdateError(endOfDay);

      // Each service receives the open context, so its records are written in the same
      // serializable transaction as the day close.
      await _salesTransactionService.AddAsync(ctx, endOfDay.Id, organizationId);
      await _materialTransactionService.AddAsync(ctx, endOfDay.Id, organizationId);
      await _paymentTransactionService.AddAsync(ctx, endOfDay.Id, organizationId);

      // Open-order payments are transferred after the transaction records are added, in the same
      // transaction.
      await _paymentTransactionService.TransferOpenOrderPaymentsAsync(ctx, endOfDay.Id, organizationId);

      await transactionWrapper.CommitAsync();
    }
    catch (Exception e)
    {
      Log.Error(e, "Can not perform end of day");
      await transactionWrapper.RollbackAsync();
      throw;
    }

    // These reads happen after the commit, so a failure here does not undo the close.
    var result = await GetAsync(endOfDay.Id);

    result.Data.OpenOrderTransferPaymentsTotal = await _paymentTransactionService.GetOpenOrderPaymentsTransferredFromEndOfDayAsync(endOfDay.Id, organizationId);
    // The income and expense sum for the closed day is returned in an anonymous object, not in the
    // DTO.
    result.ExtraData = new
    {
      IncomeExpense = await _incomeExpenseService.GetSumAsync(new IncomeExpenseSumFilter { EndOfDayId = endOfDay.Id })
    };

    return result;
  }
}
