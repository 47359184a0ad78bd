/*
 * Filters for listing income and expense transactions by end-of-day, employee, multiplier and
 * transaction date range; every property is nullable, so any can be left unset.
 */
using Bellavex.Restaurant.Entity.Enums;
using System;

namespace Bellavex.Restaurant.Business.Services.IncomeExpense.Params
{
	public class IncomeExpenseTransGetFilter
	{
		public IncomeExpenseTransGetFilter()
		{
		}

		public int? EndOfDayId { get; set; }
		public int? EmployeeId { get; set; }
		public MoneyTransMultipliers? Multiplier { get; set; }
		public DateTime? TransStartDate { get; set; }
		public DateTime? TransEndDate { get; set; }
	}
}
