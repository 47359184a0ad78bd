/*
 * Validates a feature translation: the language id must be positive and the translated name must
 * be non-empty.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class FeatureTranslateValidator : AbstractValidator<FeatureTranslateCreateDto>
{
    public FeatureTranslateValidator()
    {
        RuleFor(x => x.LanguageId).GreaterThan(0);
        RuleFor(x => x.NameTranslate).NotEmpty();
    }
}
