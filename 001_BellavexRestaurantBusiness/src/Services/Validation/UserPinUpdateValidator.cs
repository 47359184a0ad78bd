/*
 * Accepts a PIN strictly between 999 and 10000, so for whole numbers 1000 through 9999; 999 and
 * 10000 both fail.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation
{
    public class UserPinUpdateValidator : AbstractValidator<UserPinUpdateDto>
    {
        public UserPinUpdateValidator()
        {
            RuleFor(x => x.Pin).GreaterThan(999).LessThan(10000);
        }
    }
}
