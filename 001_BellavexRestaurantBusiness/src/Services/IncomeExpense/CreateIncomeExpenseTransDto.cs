/*
 * Request shape for recording a new income or expense transaction for an employee on a given date.
 */
using System;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services.IncomeExpense;
public class CreateIncomeExpenseTransDto {
    public decimal Amount { get; set; }
    /// <summary>
    /// Plain int here, while the stored transaction exposes this as the enum.
    /// </summary>
    public int Multiplier { get; set; }
    public string? Description { get; set; }
    public DateTime TransDate { get; set; }
    public int EmployeeId { get; set; }
}
