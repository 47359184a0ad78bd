/*
 * Uses the create rules for tax definition updates: a 3 to 150 character name and a Tax value
 * strictly greater than -1.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class TaxDefinitionUpdateValidator : AbstractValidator<TaxDefinitionUpdateDto>
{
    public TaxDefinitionUpdateValidator()
    {
        RuleFor(x => x.Name).NotEmpty().Length(3, 150);

        RuleFor(x => x.Tax).GreaterThan(-1);

    }
}
