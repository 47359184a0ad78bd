/*
 * Adds an employee's id and names to the end-of-day totals shape.
 */
namespace Bellavex.Restaurant.Business.Services.IncomeExpense;

public class IncomeExpenseSumByEmployeeDto : IncomeExpenseSumByEndOfDayDto {
    public int EmployeeId { get; set; }
    public string? EmployeeName { get; set; }
    public string? EmployeeLastName { get; set; }
}
