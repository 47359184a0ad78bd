/*
 * Validates a batch table update by checking each entry with TableUpdateForMultipleValidator,
 * which also requires an Id, unlike the single update.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class TableMultipleUpdateValidator : AbstractValidator<TableMultipleUpdateDto>
{
    public TableMultipleUpdateValidator()
    {
        RuleForEach(x => x.Tables).SetValidator(new TableUpdateForMultipleValidator());
    }
}
