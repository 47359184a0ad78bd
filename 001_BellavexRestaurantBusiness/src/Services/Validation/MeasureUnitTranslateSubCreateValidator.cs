/*
 * Unlike the strict translation check, this one lets a blank translated name pass, and only a
 * filled one also needs a positive language id.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class MeasureUnitTranslateSubCreateValidator : AbstractValidator<MeasureUnitTranslateCreateDto>
{
    public MeasureUnitTranslateSubCreateValidator()
    {
        RuleFor(x => x.LanguageId).GreaterThan(0).When(x => !string.IsNullOrEmpty(x.NameTranslate));
    }
}
