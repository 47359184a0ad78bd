/*
 * Validates a new text entry. It needs a Key of 2 to 255 characters and a Value that is neither
 * null nor empty.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class TextDataCreateValidator : AbstractValidator<TextDataCreateDto>
{
    public TextDataCreateValidator()
    {
        RuleFor(x=>x.Key).NotEmpty().Length(2,255);
        RuleFor(x=>x.Value).NotEmpty().NotNull();
    }
}
