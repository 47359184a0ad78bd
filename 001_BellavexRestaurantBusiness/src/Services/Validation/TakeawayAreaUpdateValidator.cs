/*
 * Applies the takeaway-area create rules to updates: a 3 to 150 character name and a MinimumPrice
 * greater than -1.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class TakeawayAreaUpdateValidator : AbstractValidator<TakeawayAreaUpdateDto>
{
    public TakeawayAreaUpdateValidator()
    {
        RuleFor(x => x.Name).NotEmpty().Length(3, 150);
        RuleFor(x => x.MinimumPrice).GreaterThan(-1);
    }
}
