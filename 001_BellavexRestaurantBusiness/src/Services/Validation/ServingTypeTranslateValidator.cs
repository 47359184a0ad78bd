/*
 * Checks a translation entry strictly: both a positive language id and a non-empty translated name
 * are required. ServingTypeTranslateSubValidator, by contrast, lets blank entries through.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation
{
    public class ServingTypeTranslateValidator : AbstractValidator<ServingTypeTranslateCreateDto>
    {
        public ServingTypeTranslateValidator()
        {
            this.RuleFor(x => x.LanguageId).GreaterThan(0);
            this.RuleFor(x => x.NameTranslate).NotEmpty();
        }
    }
}
