/*
 * Checks a serving type update. The language id must not be null or its type's default value, and
 * the name must be 2 to 120 characters.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation
{
    public class ServingTypeUpdateValidator : AbstractValidator<ServingTypeUpdateDto>
    {
        public ServingTypeUpdateValidator()
        {
            RuleFor(x => x.LanguageId).NotEmpty();
            RuleFor(x => x.Name).NotEmpty().Length(2, 120);
        }
    }
}
