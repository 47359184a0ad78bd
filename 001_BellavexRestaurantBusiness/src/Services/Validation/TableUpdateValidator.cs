/*
 * Validates a single table update with the same rules as creation: a 2 to 120 character name, a
 * non-empty chair count and group id, and a set Active flag.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class TableUpdateValidator : AbstractValidator<TableUpdateDto>
{
    public TableUpdateValidator()
    {
        RuleFor(x => x.Name).NotEmpty().Length(2, 120);
        RuleFor(x => x.ChairCount).NotEmpty();
        RuleFor(x => x.TableGroupId).NotEmpty();
        RuleFor(x => x.Active).NotNull();
    }
}
