/*
 * Validates one new table. It needs a 2 to 120 character name, a non-empty chair count and group
 * id, and a set Active flag.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class TableCreateValidator : AbstractValidator<TableCreateDto>
{
    public TableCreateValidator()
    {
        RuleFor(x => x.Name).NotEmpty().Length(2, 120);
        RuleFor(x => x.ChairCount).NotEmpty();
        RuleFor(x => x.TableGroupId).NotEmpty();
        RuleFor(x => x.Active).NotNull();
    }
}
