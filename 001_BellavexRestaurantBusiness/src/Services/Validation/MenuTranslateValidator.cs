/*
 * Menu translation check that requires both a language id above zero and a non-empty translated
 * name.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class MenuTranslateValidator : AbstractValidator<MenuTranslateCreateDto>
{
    public MenuTranslateValidator()
    {
        RuleFor(x => x.LanguageId).GreaterThan(0);
        RuleFor(x => x.NameTranslate).NotEmpty();
    }
}
