/*
 * Accepts a new payment tool only when its name has at least two characters and its payment method
 * id is positive.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class PaymentToolCreateValidator : AbstractValidator<PaymentToolCreateDto>
{
    public PaymentToolCreateValidator()
    {
        RuleFor(x => x.Name).MinimumLength(2).NotEmpty().NotNull();
        RuleFor(x => x.PaymentMethodId).GreaterThan(0);
    }
}
