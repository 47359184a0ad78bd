/*
 * Holds summed income, expense and deleted amounts, each with its count, plus an overall total and
 * count.
 */
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services.IncomeExpense;
public class IncomeExpenseSumByEndOfDayDto {
    /// <summary>
    /// Nullable, so a summary can have no end-of-day id.
    /// </summary>
    public int? EndOfDayId { get; set; }
    public decimal ExpenseTotal { get; set; }
    public int ExpenseCount { get; set; }
    public decimal IncomeTotal { get; set; }
    public int IncomeCount { get; set; }
    public decimal DeletedTotal { get; set; }
    public int DeletedCount { get; set; }
    public decimal Total { get; set; }
    public int TotalCount { get; set; }
}
