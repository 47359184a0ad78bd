/*
 * Validates a menu update: the language id must be set, Active present, the name 2 to 200
 * characters, and no menu group id zero.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class MenuUpdateValidator : AbstractValidator<MenuUpdateDto>
{
    public MenuUpdateValidator()
    {
        RuleFor(x => x.LanguageId).NotEmpty();
        RuleFor(x => x.Active).NotNull();
        RuleFor(x => x.Name).Length(2,200).NotEmpty();
        RuleForEach(x => x.MenuGroupIds).NotEqual(0);
    }
}
