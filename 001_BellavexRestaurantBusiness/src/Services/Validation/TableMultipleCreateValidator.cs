/*
 * Validates a batch of new tables by running TableCreateValidator on each entry, so each table
 * meets the single-create rules.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class TableMultipleCreateValidator : AbstractValidator<TableMultipleCreateDto>
{
    public TableMultipleCreateValidator()
    {
        RuleForEach(x => x.Tables).SetValidator(new TableCreateValidator());
    }
}
