/*
 * MenuId must exceed 0 and Editable must be non-null; both checks run even when the first one
 * fails.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class PelvetroWaiterConfigUpdateValidator : AbstractValidator<PelvetroWaiterConfigUpdateDto>
{
    public PelvetroWaiterConfigUpdateValidator()
    {
        RuleFor(x => x.MenuId).GreaterThan(0);
        RuleFor(x => x.Editable).NotNull();
    }
}
