/*
 * Validates a measure unit update: a non-empty name of 1 to 120 characters and a non-default
 * language id.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class MeasureUnitUpdateValidator : AbstractValidator<MeasureUnitUpdateDto>
{
    public MeasureUnitUpdateValidator()
    {
        RuleFor(x => x.Name).Length(1,120).NotEmpty();
        RuleFor(x => x.LanguageId).NotEmpty();
    }
}
