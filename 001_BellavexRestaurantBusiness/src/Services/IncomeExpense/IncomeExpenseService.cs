/*
 * Records, lists, totals and removes cash income/expense transactions, each tied to an end-of-day
 * record. Every public method creates its own database context from the factory and disposes it in
 * a finally block, so no context is shared between calls or kept on the service. Creation
 * validates the input, runs inside a transaction and needs an open end-of-day. Reads and both
 * summary reports narrow the transaction set through the shared filter. Detail reads project rows
 * to DTOs with the creating employee's names. Removal is either a soft delete that marks the row
 * with the Deleted multiplier or a hard delete of the row.
 */
using Microsoft.EntityFrameworkCore;
using Serilog;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.IncomeExpense.Params;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Data;

namespace Bellavex.Restaurant.Business.Services.IncomeExpense
{
    public class IncomeExpenseService
    {
        /// <summary>
        /// Source of a fresh context for each call; methods never reuse a context across calls.
        /// </summary>
        private readonly DbContextFactory _factory;
        private readonly ValidatorManager _validator;

        public IncomeExpenseService(DbContextFactory factory, ValidatorManager validator)
        {
            _factory = factory;
            _validator = validator;
        }
        /// <summary>
        /// Checks the DTO with the registered validator before any database work, then adds the row
        /// and returns it through GetByIdAsync.
        /// </summary>
        public async Task<ServiceResult<IncomeExpenseTransDto>> CreateAsync(CreateIncomeExpenseTransDto dto)
        {
            ProcessCheckManager.CheckValidation(_validator.Validate<CreateIncomeExpenseTransValidator>(dto));
            var ctx = _factory.CreateDbContext();
            // Declared outside the try so the inner catch can roll back and the outer finally
            // still disposes the context.
            DbContextTransactionWrapper tx;
            try
            {
                tx = ctx.BeginTransactionWrapper();

                // The new row is attached to the end-of-day whose Open flag is set; if none is
                // open the next call reports EndOfDayNotOpen, and the initializer below
                // dereferences it, so this relies on that call not returning normally when the
                // condition holds.
                var endOfDay = await ctx.EndOfDays.FirstOrDefaultAsync(x => x.Open);
                ProcessCheckManager.RaiseConditionalError(endOfDay == null, ErrorTypeEnum.EndOfDayNotOpen);

                try
                {
                    // CreatedOn takes the server's local time, while TransDate comes from the
                    // caller, so the two can differ.
                    var incomeExpense = new Entity.IncomeExpenseTransaction
                    {
                        Amount = dto.Amount,
                        Multiplier = (MoneyTransMultipliers)dto.Multiplier,
                        CreatedByUserId = dto.EmployeeId,
                        Description = dto.Description,
                        TransDate = dto.TransDate,
                        CreatedOn = DateTime.Now,
                        EndOfDayId = endOfDay!.Id,
                    };

                    await ctx.AddAsyncExt(incomeExpense);
                    // The commit comes before the read-back, because GetByIdAsync opens its own
                    // context and sees only committed data.
                    await tx.CommitAsync();

                    return await GetByIdAsync(incomeExpense.Id);
                }
                catch (Exception e)
                {
                    // Only failures raised while adding, committing or reading back reach this
                    // handler; the row is rolled back and the exception is rethrown to the caller.
                    Log.Error(e, $"Can not create income/expense transaction");
                    await tx.RollbackAsync();
                    throw;
                }
            }
            finally
            {
                await ctx.DisposeAsync();
            }
        }
        /// <summary>
        /// Data is null when no row has the given id; the result object itself is still returned.
        /// </summary>
        public async Task<ServiceResult<IncomeExpenseTransDto>> GetByIdAsync(int id)
        {
            var ctx = _factory.CreateDbContext();
            try
            {
                var qry = ctx.IncomeExpenseTransactions.Where(x => x.Id == id);
                return new ServiceResult<IncomeExpenseTransDto>()
                {
                    Data = await GetFirstOrDefaultAsync(qry)
                };
            }
            finally
            {
                await ctx.DisposeAsync();
            }
        }
        /// <summary>
        /// Returns every matching transaction, soft-deleted ones included unless the filter's
        /// Multiplier excludes them.
        /// </summary>
        public async Task<ServiceListResult<IncomeExpenseTransDto>> GetAsync(IncomeExpenseTransGetFilter filter)
        {
            var ctx = _factory.CreateDbContext();
            try
            {
                var qry = ApplyFilter(ctx.IncomeExpenseTransactions, filter);
                return new ServiceListResult<IncomeExpenseTransDto>()
                {
                    Data = await ListAllAsync(qry)
                };
            }
            finally
            {
                await ctx.DisposeAsync();
            }
        }
        /// <summary>
        /// Builds one summary per end-of-day in two stages: the database sums and counts rows per
        /// day and multiplier, then the smaller result is regrouped in memory by day.
        /// </summary>
        public async Task<ServiceListResult<IncomeExpenseSumByEndOfDayDto>> GetSumAsync(IncomeExpenseTransGetFilter filter)
        {
            var ctx = _factory.CreateDbContext();
            try
            {
                // Example: for day 5, three income rows summing 100 and two expense rows summing
                // 30 come back as two rows, one per multiplier, each with its AmountSum and
                // ItemCount.
                var data = await ApplyFilter(ctx.IncomeExpenseTransactions, filter)
                    .Include(x => x.CreatedByUser)
                    .GroupBy(x => new { x.EndOfDayId, x.Multiplier })
                    .Select(x => new
                    {
                        x.Key.EndOfDayId,
                        x.Key.Multiplier,
                        AmountSum = x.Sum(x => x.Amount),
                        ItemCount = x.Count(),
                    })
                    .ToListAsync();


                // Continuing the example, the two day-5 rows merge into one DTO with IncomeCount
                // 3, ExpenseCount 2 and TotalCount 5; the income and expense totals and Total are
                // each AmountSum scaled by its multiplier's integer value.
                return new ServiceListResult<IncomeExpenseSumByEndOfDayDto>
                {
                    Data = data.GroupBy(x => x.EndOfDayId)
                        .Select(g => new IncomeExpenseSumByEndOfDayDto()
                        {
                            EndOfDayId = g.Key,
                            ExpenseTotal = g.Where(x => x.Multiplier == MoneyTransMultipliers.Expense).Select(m => m.AmountSum * (int)m.Multiplier).Sum(),
                            ExpenseCount = g.Where(x => x.Multiplier == MoneyTransMultipliers.Expense).Select(m => m.ItemCount).Sum(),

                            IncomeTotal = g.Where(x => x.Multiplier == MoneyTransMultipliers.Income).Select(m => m.AmountSum * (int)m.Multiplier).Sum(),
                            IncomeCount = g.Where(x => x.Multiplier == MoneyTransMultipliers.Income).Select(m => m.ItemCount).Sum(),

                            DeletedTotal = g.Where(x => x.Multiplier == MoneyTransMultipliers.Deleted).Select(m => m.AmountSum).Sum(),
                            DeletedCount = g.Where(x => x.Multiplier == MoneyTransMultipliers.Deleted).Select(m => m.ItemCount).Sum(),

                            Total = g.Where(x => x.Multiplier != MoneyTransMultipliers.Deleted).Select(m => m.AmountSum * (int)m.Multiplier).Sum(),
                            TotalCount = g.Where(x => x.Multiplier != MoneyTransMultipliers.Deleted).Select(m => m.ItemCount).Sum(),
                        })
                        .ToList()
                };
            }
            finally
            {
                await ctx.DisposeAsync();
            }
        }
        /// <summary>
        /// Same two-stage shape as GetSumAsync, but the database grouping also keys on the creating
        /// user and that user's names, so each DTO covers one employee within one end-of-day.
        /// </summary>
        public async Task<ServiceListResult<IncomeExpenseSumByEmployeeDto>> GetSumByEmployeeAsync(IncomeExpenseTransGetFilter filter)
        {
            var ctx = _factory.CreateDbContext();
            try
            {
                var data = await ApplyFilter(ctx.IncomeExpenseTransactions, filter)
                    .Include(x => x.CreatedByUser)
                    .GroupBy(x => new
                    {
                        x.EndOfDayId,
                        x.Multiplier,
                        x.CreatedByUserId,
                        x.CreatedByUser.Name,
                        x.CreatedByUser.LastName,
                    })
                    .Select(x => new
                    {
                        x.Key.EndOfDayId,
                        x.Key.Multiplier,
                        x.Key.CreatedByUserId,
                        x.Key.Name,
                        x.Key.LastName,
                        AmountSum = x.Sum(x => x.Amount),
                        ItemCount = x.Count(),
                    })
                    .ToListAsync();


                // Unlike the per-day report, ExpenseTotal here adds raw amounts; Total, as there,
                // subtracts expenses from income.
                return new ServiceListResult<IncomeExpenseSumByEmployeeDto>
                {
                    Data = data.GroupBy(x => new { x.EndOfDayId, x.CreatedByUserId, x.Name, x.LastName })
                        .Select(g => new IncomeExpenseSumByEmployeeDto()
                        {
                            EndOfDayId = g.Key.EndOfDayId,
                            EmployeeId = g.Key.CreatedByUserId,
                            EmployeeName = g.Key.Name,
                            EmployeeLastName = g.Key.LastName,
                            ExpenseTotal = g.Where(x => x.Multiplier == MoneyTransMultipliers.Expense).Select(m => m.AmountSum).Sum(),
                            ExpenseCount = g.Where(x => x.Multiplier == MoneyTransMultipliers.Expense).Select(m => m.ItemCount).Sum(),

                            IncomeTotal = g.Where(x => x.Multiplier == MoneyTransMultipliers.Income).Select(m => m.AmountSum).Sum(),
                            IncomeCount = g.Where(x => x.Multiplier == MoneyTransMultipliers.Income).Select(m => m.ItemCount).Sum(),

                            DeletedTotal = g.Where(x => x.Multiplier == MoneyTransMultipliers.Deleted).Select(m => m.AmountSum).Sum(),
                            DeletedCount = g.Where(x => x.Multiplier == MoneyTransMultipliers.Deleted).Select(m => m.ItemCount).Sum(),

                            Total = g.Where(x => x.Multiplier != MoneyTransMultipliers.Deleted).Select(m => m.AmountSum * (int)m.Multiplier).Sum(),
                            TotalCount = g.Where(x => x.Multiplier != MoneyTransMultipliers.Deleted).Select(m => m.ItemCount).Sum(),
                        })
                        .ToList()
                };
            }
            finally
            {
                await ctx.DisposeAsync();
            }
        }

        /// <summary>
        /// Soft delete: the row stays in the table and only its multiplier changes, so reports move
        /// it from its income or expense figures into the Deleted figures.
        /// </summary>
        public async Task<ProcessResult> DeleteTransaction(int id)
        {
            var ctx = _factory.CreateDbContext();
            try
            {
                var incomeExpense = await ctx.IncomeExpenseTransactions.FirstOrDefaultAsync(x => x.Id == id);
                // A missing id is reported as DataNotFound before the multiplier is read.
                ProcessCheckManager.RaiseConditionalError(incomeExpense == null, ErrorTypeEnum.DataNotFound);
                // Repeated calls on an already deleted row succeed without writing again.
                if (incomeExpense.Multiplier == MoneyTransMultipliers.Deleted)
                    return ProcessResult.Success();
                incomeExpense.Multiplier = MoneyTransMultipliers.Deleted;
                incomeExpense = await ctx.UpdateAsyncExt(incomeExpense);

                // A null from the update helper is turned into DataUpdateFailed instead of an
                // exception.
                return incomeExpense != null ? ProcessResult.Success() : ProcessResult.Error(ErrorTypeEnum.DataUpdateFailed);
            }
            finally
            {
                await ctx.DisposeAsync();
            }
        }

        /// <summary>
        /// Hard delete by primary key; a false result from the context's delete helper is reported
        /// as DataNotFound.
        /// </summary>
        public async Task<ProcessResult> DeleteAsync(int id)
        {
            var ctx = _factory.CreateDbContext();
            try
            {
                ProcessCheckManager.RaiseConditionalError(!await ctx.DeleteAsync<Entity.IncomeExpenseTransaction>(id), ErrorTypeEnum.DataNotFound);
                return ProcessResult.Success();
            }
            finally
            {
                await ctx.DisposeAsync();
            }
        }

        /// <summary>
        /// Returns null when the query matches nothing.
        /// </summary>
        private async Task<IncomeExpenseTransDto?> GetFirstOrDefaultAsync(IQueryable<Entity.IncomeExpenseTransaction> qry)
        {
            return await Select(qry).FirstOrDefaultAsync();
        }
        private async Task<List<IncomeExpenseTransDto>> ListAllAsync(IQueryable<Entity.IncomeExpenseTransaction> qry)
        {
            return await Select(qry).ToListAsync();
        }

        /// <summary>
        /// Shared projection for single and list reads; it stays an IQueryable, so the mapping and
        /// the employee name lookup run in the database query.
        /// </summary>
        private IQueryable<IncomeExpenseTransDto> Select(IQueryable<Entity.IncomeExpenseTransaction> qry)
        {
            return qry.Include(x => x.CreatedByUser)
                .Select(x => new IncomeExpenseTransDto()
                {
                    Id = x.Id,
                    Amount = x.Amount,
                    Multiplier = x.Multiplier,
                    Description = x.Description,
                    EndOfDayId = x.EndOfDayId,
                    TransDate = x.TransDate,
                    EmployeeId = x.CreatedByUserId,
                    EmployeeName = x.CreatedByUser.Name,
                    EmployeeLastName = x.CreatedByUser.LastName,
                    CreatedOn = x.CreatedOn,
                });
        }
        /// <summary>
        /// Each filter field is passed to WhereIf with its HasValue flag, so unset fields add no
        /// predicate; both date bounds are inclusive, and setting only one leaves the other side
        /// open.
        /// </summary>
        private IQueryable<Entity.IncomeExpenseTransaction> ApplyFilter(IQueryable<Entity.IncomeExpenseTransaction> qry, IncomeExpenseTransGetFilter filter)
        {
            return qry.WhereIf(filter.EndOfDayId.HasValue, x => x.EndOfDayId == filter.EndOfDayId!.Value)
                    .WhereIf(filter.EmployeeId.HasValue, x => x.CreatedByUserId == filter.EmployeeId!.Value)
                    .WhereIf(filter.Multiplier.HasValue, x => x.Multiplier == filter.Multiplier)
                    .WhereIf(filter.TransStartDate.HasValue, x => x.TransDate >= filter.TransStartDate!.Value)
                    .WhereIf(filter.TransEndDate.HasValue, x => x.TransDate <= filter.TransEndDate!.Value);
        }

    }
}
