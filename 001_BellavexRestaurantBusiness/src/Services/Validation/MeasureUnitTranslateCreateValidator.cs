/*
 * Strict measure unit translation check: both a positive language id and a non-empty translated
 * name are mandatory.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class MeasureUnitTranslateCreateValidator : AbstractValidator<MeasureUnitTranslateCreateDto>
{
    public MeasureUnitTranslateCreateValidator()
    {
        RuleFor(x => x.LanguageId).GreaterThan(0);
        RuleFor(x => x.NameTranslate).NotEmpty();
    }
}
