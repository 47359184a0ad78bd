/*
 * Validates a new payment method: the name needs at least two characters, the payment source id
 * must be positive, and the three flag properties are checked with NotNull.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class PaymentMethodCreateValidator : AbstractValidator<PaymentMethodCreateDto>
{
    public PaymentMethodCreateValidator()
    {
        RuleFor(x => x.Name).MinimumLength(2).NotEmpty().NotNull();
        RuleFor(x => x.PaymentSourceId).GreaterThan(0);
        RuleFor(x => x.CustomerSelect).NotNull();
        RuleFor(x => x.UsePayment).NotNull();
        RuleFor(x => x.UseTakeaway).NotNull();
    }
}
