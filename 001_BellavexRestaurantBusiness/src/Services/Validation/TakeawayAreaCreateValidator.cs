/*
 * Validates a new takeaway area. The name must be 3 to 150 characters, and MinimumPrice must be
 * above -1, so zero passes.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class TakeawayAreaCreateValidator : AbstractValidator<TakeawayAreaCreateDto>
{
    public TakeawayAreaCreateValidator()
    {
        RuleFor(x => x.Name).NotEmpty().Length(3, 150);
        RuleFor(x => x.MinimumPrice).GreaterThan(-1);

    }
}
