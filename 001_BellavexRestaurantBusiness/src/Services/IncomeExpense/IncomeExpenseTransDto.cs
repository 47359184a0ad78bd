/*
 * Describes one stored income or expense transaction, with both its creation time and its own
 * transaction date, and the employee's id and names.
 */
using System;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services.IncomeExpense;
public class IncomeExpenseTransDto {
    public int Id { get; set; }
    public decimal Amount { get; set; }
    /// <summary>
    /// Typed as the enum here, while the create request takes a plain int.
    /// </summary>
    public MoneyTransMultipliers Multiplier { get; set; }
    public string? Description { get; set; }
    public int EndOfDayId { get; set; }
    public DateTime CreatedOn { get; set; }
    public DateTime TransDate { get; set; }

    public int EmployeeId { get; set; }
    public string? EmployeeName { get; set; }
    public string? EmployeeLastName { get; set; }
}
