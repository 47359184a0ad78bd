/*
 * Applies the create-time payment method rules to updates, except that no payment source id is
 * checked; the name length and the three flags still are.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class PaymentMethodUpdateValidator : AbstractValidator<PaymentMethodUpdateDto>
{
    public PaymentMethodUpdateValidator()
    {
        RuleFor(x => x.Name).MinimumLength(2).NotEmpty().NotNull();
        RuleFor(x => x.CustomerSelect).NotNull();
        RuleFor(x => x.UsePayment).NotNull();
        RuleFor(x => x.UseTakeaway).NotNull();
    }
}
