/*
 * Checks a request to combine tables: every listed table id, the chair count and the group id must
 * each be above zero.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class TableCombineCreateValidator : AbstractValidator<TableCombineCreateDto>
{
    public TableCombineCreateValidator()
    {
        // An empty TableIds collection passes this rule, because there are no elements to check.
        RuleForEach(x => x.TableIds).GreaterThan(0);
        RuleFor(x => x.ChairCount).GreaterThan(0);
        RuleFor(x => x.TableGroupId).GreaterThan(0);
    }
}
