/*
 * Checks a feature update before it is applied, covering the language id, group ids, extra price
 * and name.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class FeatureUpdateValidator : AbstractValidator<FeatureUpdateDto>
{
    public FeatureUpdateValidator()
    {
        RuleFor(x => x.LanguageId).NotEmpty();
        RuleForEach(x => x.FeatureGroupIds).NotEqual(0);
        RuleFor(x => x.AdditionalPrice).NotNull();
        // Length lets a null name pass, so NotEmpty is what rejects a missing name.
        RuleFor(x => x.Name).Length(2,120).NotEmpty();
    }
}
