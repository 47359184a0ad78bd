/*
 * Strict menu group translation check: requires a positive language id and a non-empty translated
 * name.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class MenuGroupTranslateValidator : AbstractValidator<MenuGroupTranslateCreateDto>
{
    public MenuGroupTranslateValidator()
    {
        RuleFor(x => x.LanguageId).GreaterThan(0);
        RuleFor(x => x.NameTranslate).NotEmpty();
    }
}
