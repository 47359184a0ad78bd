/*
 * Validates the TableGroup entity directly. It requires a name of 2 to 120 characters and a set
 * Active flag.
 */
using FluentValidation;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class TableGroupValidator : AbstractValidator<TableGroup>
{
    public TableGroupValidator()
    {
        RuleFor(x => x.Name).NotEmpty().Length(2, 120);
        RuleFor(x => x.Active).NotNull();
    }
}
