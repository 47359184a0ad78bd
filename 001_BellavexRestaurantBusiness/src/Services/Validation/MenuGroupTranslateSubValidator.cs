/*
 * Lenient menu group translation check: the language id must be positive only when a translated
 * name is given.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class MenuGroupTranslateSubValidator : AbstractValidator<MenuGroupTranslateCreateDto>
{
    public MenuGroupTranslateSubValidator()
    {
        RuleFor(x => x.LanguageId).GreaterThan(0).When(x => !string.IsNullOrEmpty(x.NameTranslate));
    }
}
