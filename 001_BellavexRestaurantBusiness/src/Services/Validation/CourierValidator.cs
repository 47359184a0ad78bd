/*
 * Checks courier input: name and user name must not be empty and must be 2 to 100 characters, on
 * both create and update. Only create checks Pin, which must be greater than 999 and less than
 * 10000, so 1000 to 9999.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Courier.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation
{
    public class CourierCreateValidator : AbstractValidator<CourierCreateDto>
    {
        public CourierCreateValidator()
        {
            RuleFor(x => x.Name).NotEmpty().Length(2, 100);
            RuleFor(x => x.UserName).NotEmpty().Length(2, 100);
            RuleFor(x => x.Pin).GreaterThan(999).LessThan(10000);
        }
    }

    public class CourierUpdateValidator : AbstractValidator<CourierUpdateDto>
    {
        public CourierUpdateValidator()
        {
            RuleFor(x => x.Name).NotEmpty().Length(2, 100);
            RuleFor(x => x.UserName).NotEmpty().Length(2, 100);
        }
    }
}
