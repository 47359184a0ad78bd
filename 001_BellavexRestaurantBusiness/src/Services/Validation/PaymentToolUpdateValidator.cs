/*
 * Applies the same two rules to payment tool updates as to creation: a name of at least two
 * characters and a positive payment method id.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class PaymentToolUpdateValidator : AbstractValidator<PaymentToolUpdateDto>
{
    public PaymentToolUpdateValidator()
    {
        RuleFor(x => x.Name).MinimumLength(2).NotEmpty().NotNull();
        RuleFor(x => x.PaymentMethodId).GreaterThan(0);
    }
}
