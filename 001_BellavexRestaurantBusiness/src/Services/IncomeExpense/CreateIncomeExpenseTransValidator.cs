/*
 * FluentValidation rules for a new income or expense transaction: positive amount and employee id,
 * a non-empty description, and a sign multiplier.
 */
using FluentValidation;
using System.Linq;

namespace Bellavex.Restaurant.Business.Services.IncomeExpense
{

	public class CreateIncomeExpenseTransValidator : AbstractValidator<CreateIncomeExpenseTransDto>
	{
		public CreateIncomeExpenseTransValidator()
		{
			RuleFor(x => x.Amount).GreaterThan(0);
			RuleFor(x => x.EmployeeId).GreaterThan(0);
			// Only 1 or -1 pass, so 0 or 2 fail.
			RuleFor(x => x.Multiplier).Must(x => new[] { 1, -1 }.Contains(x));
			RuleFor(x => x.Description).NotNull().NotEmpty();
		}
	}
}
