/*
 * Applies the text-entry create rules to updates: a Key of 2 to 255 characters and a Value that is
 * neither null nor empty.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class TextDataUpdateValidator : AbstractValidator<TextDataUpdateDto>
{
    public TextDataUpdateValidator()
    {
        RuleFor(x=>x.Key).NotEmpty().Length(2,255);
        RuleFor(x=>x.Value).NotEmpty().NotNull();
    }
}
