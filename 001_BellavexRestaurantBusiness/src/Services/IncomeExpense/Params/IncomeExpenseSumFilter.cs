/*
 * Reuses every income and expense transaction filter for sum queries and adds no fields.
 */
namespace Bellavex.Restaurant.Business.Services.IncomeExpense.Params
{
	public class IncomeExpenseSumFilter : IncomeExpenseTransGetFilter
	{
		public IncomeExpenseSumFilter()
		{
		}
	}
}
