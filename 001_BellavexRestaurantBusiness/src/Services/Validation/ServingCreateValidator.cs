/*
 * Validates a serving being created. Value must not be empty, Active and Default must be set, and
 * Price may be zero but not negative.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class ServingCreateValidator : AbstractValidator<ServingCreateDto>
{
    public ServingCreateValidator()
    {
        RuleFor(x => x.Value).NotEmpty();
        RuleFor(x => x.Active).NotNull();
        RuleFor(x => x.Default).NotNull();
        RuleFor(x => x.Price).Must(x => x>=0);
    }
}
