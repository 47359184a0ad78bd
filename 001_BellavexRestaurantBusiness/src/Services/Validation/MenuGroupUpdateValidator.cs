/*
 * Validates a menu group update: the language id must be set, Active present, the name 2 to 200
 * characters, and each product id positive.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class MenuGroupUpdateValidator : AbstractValidator<MenuGroupUpdateDto>
{
    public MenuGroupUpdateValidator()
    {
        RuleFor(x => x.LanguageId).NotEmpty();
        RuleFor(x => x.Active).NotNull();
        RuleFor(x => x.Name).Length(2,200).NotEmpty();
        RuleForEach(x => x.ProductIds).GreaterThan(0);
    }
}
