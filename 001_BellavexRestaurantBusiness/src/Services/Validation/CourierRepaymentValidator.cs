/*
 * Checks a courier repayment request by requiring every listed order id to be greater than zero.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class CourierRepaymentValidator : AbstractValidator<CourierRepaymentDto>
{
    public CourierRepaymentValidator()
    {
        RuleForEach(x => x.OrderIds).GreaterThan(0);
    }
}
