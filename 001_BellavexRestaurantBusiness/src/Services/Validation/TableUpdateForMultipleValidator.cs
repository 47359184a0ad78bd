/*
 * Validates one entry of a batch table update. It uses the TableUpdateValidator rules and adds an
 * Id above zero. A name of 1 or 121 characters fails.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class TableUpdateForMultipleValidator : AbstractValidator<TableUpdateForMultipleDto>
{
    public TableUpdateForMultipleValidator()
    {
        RuleFor(x => x.Id).NotEmpty().GreaterThan(0);
        RuleFor(x => x.Name).NotEmpty().Length(2, 120);
        RuleFor(x => x.ChairCount).NotEmpty();
        RuleFor(x => x.TableGroupId).NotEmpty();
        RuleFor(x => x.Active).NotNull();
    }
}
