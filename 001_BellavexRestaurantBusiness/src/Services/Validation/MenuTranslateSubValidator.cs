/*
 * Menu translation check in which a blank translated name passes, while a filled one needs a
 * language id above zero.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class MenuTranslateSubValidator : AbstractValidator<MenuTranslateCreateDto>
{
    public MenuTranslateSubValidator()
    {
        RuleFor(x => x.LanguageId).GreaterThan(0).When(x => !string.IsNullOrEmpty(x.NameTranslate));
    }
}
