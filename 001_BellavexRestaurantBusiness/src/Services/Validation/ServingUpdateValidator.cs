/*
 * Applies the serving creation rules to updates: a non-empty Value, set Active and Default flags,
 * and a Price of zero or more.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class ServingUpdateValidator : AbstractValidator<ServingUpdateDto>
{
    public ServingUpdateValidator()
    {
        RuleFor(x => x.Value).NotEmpty();
        RuleFor(x => x.Active).NotNull();
        RuleFor(x => x.Default).NotNull();
        RuleFor(x => x.Price).Must(x => x>=0);
    }
}
