/*
 * Validates a new tax definition. It needs a name of 3 to 150 characters and a Tax value above -1,
 * so zero is allowed.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class TaxDefinitionCreateValidator : AbstractValidator<TaxDefinitionCreateDto>
{
    public TaxDefinitionCreateValidator()
    {
        RuleFor(x => x.Name).NotEmpty().Length(3, 150);
        RuleFor(x => x.Tax).GreaterThan(-1);

    }
}
