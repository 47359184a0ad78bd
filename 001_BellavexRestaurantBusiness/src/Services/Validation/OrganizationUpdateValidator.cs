/*
 * Checks an organization update: the name must be 3 to 150 characters long, and the company,
 * default language and default currency ids must be positive.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class OrganizationUpdateValidator : AbstractValidator<OrganizationUpdateDto>
{
    public OrganizationUpdateValidator()
    {
        RuleFor(x => x.Name).Length(3, 150).NotEmpty();
        RuleFor(x => x.CompanyId).GreaterThan(0).NotEmpty();
        RuleFor(x => x.DefaultLanguageId).GreaterThan(0).NotEmpty();
        RuleFor(x => x.DefaultCurrencyUnitId).GreaterThan(0).NotEmpty();
        // Each listed translation language id only has to differ from zero, so a negative id such
        // as -2 passes this rule.
        RuleForEach(x => x.LanguageForTranslateIds).NotEqual(0);
    }
}
