/*
 * Checks a translation entry leniently. The language id must be positive only when a translated
 * name is given, so an entry with a null or empty name passes.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation
{
    public class ServingTypeTranslateSubValidator : AbstractValidator<ServingTypeTranslateCreateDto>
    {
        public ServingTypeTranslateSubValidator()
        {
            this.RuleFor(x => x.LanguageId).GreaterThan(0).When(x => !string.IsNullOrEmpty(x.NameTranslate));
        }
    }
}
