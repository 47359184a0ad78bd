/*
 * Checks a new default serving before it is saved. Value must not be empty, ServingTypeId must be
 * above zero, and Price may be zero but not negative.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class DefaultServingCreateValidator : AbstractValidator<ServingDefaultCreateDto>
{
    public DefaultServingCreateValidator()
    {
        RuleFor(x => x.Value).NotEmpty();
        RuleFor(x => x.ServingTypeId).GreaterThan(0);
        RuleFor(x => x.Price).Must(x => x>=0);
    }
}
