/*
 * Stores, lists and hands out print jobs kept as PrinterReportLog rows, each holding report
 * content, a target printer, a client identifier and an order id. Callers queue jobs through the
 * add methods with IsProcess false. GetPrinterReportLogWinService then pulls a client's
 * unprocessed jobs, flags them processed and stamps LastPrintedDate on their orders, each step in
 * its own DbContext. AddAsync re-queues an already processed job as a reprint, and
 * PurgeProcessedRecords hard-deletes processed rows. Each method creates and disposes its own
 * context from the factory, so no tracked entities are shared between calls.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Query;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business
{
    public class PrinterReportLogService
    {
        /// <summary>
        /// Projects PrinterReportLog queries into PrinterReportLogDto rows; both read methods go
        /// through it.
        /// </summary>
        private readonly PrinterClientQuery _querySchema;
        private readonly ValidatorManager _validator;
        private readonly DbContextFactory _factory;
        private readonly IMapper _mapper;

        public PrinterReportLogService(ValidatorManager validator, PrinterClientQuery querySchema,
            DbContextFactory factory, IMapper mapper)
        {
            _validator = validator;
            _querySchema = querySchema;
            _factory = factory;
            _mapper = mapper;
        }

        /// <summary>
        /// Filters logs by client if one is given, then by exactly one of: order id, today's local
        /// window, a closed date range, or a single open-ended bound.
        /// </summary>
        public async Task<ServiceResult<List<PrinterReportLogDto>>> GetPrinterReportLog(PrinterReportLogGetParams prm)
        {
            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<List<PrinterReportLogDto>>();

            // Soft-deleted rows are excluded in every branch below.
            var query = context.PrinterReportLogs.Where(x => !x.Deleted).AsQueryable();

            if (!string.IsNullOrWhiteSpace(prm.ClientUuid))
            {
                query = query.Where(x => x.ClientUuid == prm.ClientUuid);
            }

            // A positive OrderId wins over any dates: StartDate and EndDate are ignored in this
            // branch, and no default window is applied.
            if (prm.OrderId > 0)
            {
                query = query.Where(x => x.OrderId == prm.OrderId);
            }
            else if (!prm.StartDate.HasValue && !prm.EndDate.HasValue)
            {
                // With no order and no dates, the window defaults to the current local day, written
                // back into prm. For example, at 14:30 local time the range runs from 00:00:00 to
                // 23:59:59.9999999, since one tick is subtracted from the next midnight.
                prm.StartDate = DateTime.Now.Date;
                prm.EndDate = DateTime.Now.Date.AddDays(1).AddTicks(-1);
                query = query.Where(x => x.CreateDate >= prm.StartDate && x.CreateDate <= prm.EndDate);
            }
            else if (prm.StartDate.HasValue && prm.EndDate.HasValue)
            {
                // With both bounds given, they are checked together before use; both ends of the
                // range are inclusive.
                ProcessCheckManager.CheckBetweenDateTimeError(prm.StartDate, prm.EndDate);
                query = query.Where(x => x.CreateDate >= prm.StartDate && x.CreateDate <= prm.EndDate);
            }
            else
            {
                // Only one bound is set here, so the range stays open on the other side; for
                // example, StartDate alone returns every row created from that moment on.
                if (prm.StartDate.HasValue)
                {
                    query = query.Where(x => x.CreateDate >= prm.StartDate);
                }

                if (prm.EndDate.HasValue)
                {
                    query = query.Where(x => x.CreateDate <= prm.EndDate);
                }
            }

            var qWork = _querySchema.SelectPrinterReportLog(query);

            result.Data = await qWork.ToListAsync();
            ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.PrinterReportLogNotFound);

            return result;
        }

        /// <summary>
        /// Queues one print job inside a transaction. The row starts unprocessed and not a reprint,
        /// and is stamped with local time, which matches the local-day window used by
        /// GetPrinterReportLog. Any exception rolls back and is rethrown.
        /// </summary>
        public async Task<ServiceResult<ProcessResult>> PrinterReportLogAddAsync(
            PrinterReportLogCreateDto printerReportLogDto)
        {
            await using var context = _factory.CreateDbContext();
            await using var transactionWrapper = context.BeginTransactionWrapper();
            var result = new ServiceResult<ProcessResult>();

            try
            {
                var printerReportLog = new List<PrinterReportLog>();
                printerReportLog.Add(new PrinterReportLog
                {
                    CreateDate = DateTime.Now,
                    Deleted = false,
                    IsProcess = false,
                    PrinterName = printerReportLogDto.PrinterName,
                    MrtContent = printerReportLogDto.MrtContent,
                    ReportTypeId = printerReportLogDto.ReportTypeId,
                    MrtName = printerReportLogDto.MrtName,
                    ClientUuid = printerReportLogDto.ClientUuid,
                    RePrint = false,
                    OrderId = printerReportLogDto.OrderId
                });


                // The save outcome is checked before the commit, so an exception thrown here lands
                // in the catch and rolls back.
                ProcessCheckManager.CheckRangeSaveError(await context.AddRangeAsyncExt(printerReportLog));
                await transactionWrapper.CommitAsync();

                return result;
            }
            catch
            {
                await transactionWrapper.RollbackAsync();
                throw;
            }
        }
        
        /// <summary>
        /// Batch form of the method above: all jobs are inserted in one transaction, so either
        /// every row is committed or none is. Each row reads DateTime.Now separately, so stamps
        /// within one batch can differ by a few ticks.
        /// </summary>
        public async Task<ServiceResult<ProcessResult>> PrinterReportLogAddAsync(
            List<PrinterReportLogCreateDto> printerReportLogDto)
        {
            await using var context = _factory.CreateDbContext();
            await using var transactionWrapper = context.BeginTransactionWrapper();
            var result = new ServiceResult<ProcessResult>();

            try
            {
                var printerReportLog = new List<PrinterReportLog>();
                printerReportLogDto.ForEach(x=>
                {
                    printerReportLog.Add(new PrinterReportLog
                    {
                        CreateDate = DateTime.Now,
                        Deleted = false,
                        IsProcess = false,
                        PrinterName = x.PrinterName,
                        MrtContent = x.MrtContent,
                        ReportTypeId = x.ReportTypeId,
                        MrtName = x.MrtName,
                        ClientUuid = x.ClientUuid,
                        RePrint = false,
                        OrderId = x.OrderId
                    });
                });


                ProcessCheckManager.CheckRangeSaveError(await context.AddRangeAsyncExt(printerReportLog));
                await transactionWrapper.CommitAsync();

                return result;
            }
            catch
            {
                await transactionWrapper.RollbackAsync();
                throw;
            }
        }

        /// <summary>
        /// Poll used by a print client. It requires a client identifier, returns that client's
        /// unprocessed jobs, and then marks them processed so the next poll does not return them
        /// again.
        /// </summary>
        public async Task<ServiceResult<List<PrinterReportLogDto>>> GetPrinterReportLogWinService(
            PrinterReportLogGetParams prm)
        {
            ProcessCheckManager.CheckIdError(prm.ClientUuid);
            await using var context = _factory.CreateDbContext();
            ServiceResult<List<PrinterReportLogDto>> result = null;

            result = new ServiceResult<List<PrinterReportLogDto>>();
            var query = context.PrinterReportLogs.Where(x => x.Deleted == false &&
                                                             x.ClientUuid == prm.ClientUuid &&
                                                             x.IsProcess==false).AsQueryable();

            var qWork = _querySchema.SelectPrinterReportLog(query);
            
            // The DTOs are read before the update below, so they reflect each row's state before
            // marking.
            result.Data = await qWork.ToListAsync();
            if (result.Data != null && result.Data?.Count>0)
            {
                var ids = result.Data.Select(x => x.Id).ToList();
                // Order ids may repeat when one order has several jobs; the Contains filter in
                // _UpdateOrderPrintedDate copes with duplicates.
                var printerReportOrderIds = result.Data.Select(x => x.OrderId).ToList();
                // The two updates run in separate contexts with no shared transaction. If marking
                // commits but the order update throws, the jobs stay processed and the exception
                // reaches the caller without the fetched list.
                await _UpdateProcessAsync(ids);
                await _UpdateOrderPrintedDate(printerReportOrderIds);
            }
            else
            {
                // An empty list is returned instead of null when nothing is pending.
                result.Data=new List<PrinterReportLogDto>();
            }

            return result;
        }


        /// <summary>
        /// Sets IsProcess on the given ids in its own transaction; any exception rolls back and is
        /// rethrown to the poll.
        /// </summary>
        private async Task<ServiceResult<ProcessResult>> _UpdateProcessAsync(List<int> ids)
        {
            await using var context = _factory.CreateDbContext();
            await using var transactionWrapper = context.BeginTransactionWrapper();
            var result = new ServiceResult<ProcessResult>();

            try
            {
                var entities = await context.PrinterReportLogs
                    .Where(x => ids.Contains(x.Id))
                    .ToListAsync();

                ProcessCheckManager.CheckGetError(entities, ErrorTypeEnum.PrinterReportLogNotFound);

                entities.ForEach(x => { x.IsProcess = true; });

                ProcessCheckManager.CheckUpdateError(await context.UpdateRangeAsyncExt(entities));
                await transactionWrapper.CommitAsync();

                return result;
            }
            catch
            {
                await transactionWrapper.RollbackAsync();
                throw;
            }
        }

        /// <summary>
        /// Re-queues a processed job as a reprint. It copies the job into a new unprocessed row
        /// with RePrint true and MainId pointing at the source, so the next poll for that client
        /// picks it up.
        /// </summary>
        public async Task<ServiceResult<ProcessResult>> AddAsync(PrinterReportLogCloneParams prm)
        {
            ProcessCheckManager.CheckIdError(prm.Id);
            await using var context = _factory.CreateDbContext();
            await using var transactionWrapper = context.BeginTransactionWrapper();
            var result = new ServiceResult<ProcessResult>();

            try
            {
                // The IsProcess filter means a job still waiting in the queue, or a missing id,
                // yields null here.
                var entity = await context.PrinterReportLogs
                    .Where(x => x.Id == prm.Id && x.IsProcess == true)
                    .FirstOrDefaultAsync();

                ProcessCheckManager.CheckGetError(entity, ErrorTypeEnum.PrinterReportLogNotFound);

                var newEntity = new PrinterReportLog
                {
                    ClientUuid = entity.ClientUuid,
                    Deleted = false,
                    IsProcess = false,
                    MrtContent = entity.MrtContent,
                    ReportTypeId = entity.ReportTypeId,
                    MrtName = entity.MrtName,
                    PrinterName = entity.PrinterName,
                    CreateDate = DateTime.Now,
                    RePrint = true,
                    OrderId = entity.OrderId,
                    MainId = entity.Id
                };

                ProcessCheckManager.CheckUpdateError(await context.AddAsyncExt(newEntity));
                await transactionWrapper.CommitAsync();

                return result;
            }
            catch
            {
                await transactionWrapper.RollbackAsync();
                throw;
            }
        }

        /// <summary>
        /// Stamps the current local time on each matched order and saves, without a transaction.
        /// </summary>
        private async Task<ProcessResult> _UpdateOrderPrintedDate(List<int> orderIds)
        {
            await using var context = _factory.CreateDbContext();
            var result = new ProcessResult();

            var orders = await context.Orders
                .Where(x => orderIds.Contains(x.Id)).ToListAsync();

            // When no order matches, the update call is skipped entirely.
            if (orders.Count > 0)
            {
                orders.ForEach(x => { x.LastPrintedDate = DateTime.Now; });
                ProcessCheckManager.CheckRangeUpdateError(await context.UpdateRangeAsyncExt(orders));
            }


            return result;
        }

        /// <summary>
        /// Hard-deletes every processed row, whatever its Deleted flag, with one raw SQL statement
        /// that bypasses change tracking. Errors from the statement are logged and not rethrown.
        /// </summary>
        public async Task PurgeProcessedRecords()
        {
            await using var ctx = _factory.CreateDbContext();
            try
            {
                // ExecuteSqlRawAsync returns the affected row count, which is written to the log;
                // IsProcess = 1 matches rows where the flag is true.
                var effected =
                    await ctx.Database.ExecuteSqlRawAsync("DELETE FROM PrinterReportLogs WHERE IsProcess = 1");
                Serilog.Log.Information(
                    $"Executed purge report print log records. Effected Record Count: {effected}");
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "Can not purge processed printer report logs");
            }
        }
    }
}
