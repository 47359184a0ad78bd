/*
 * Update rules: MenuId must exceed 0, so 0 and negatives fail, and Editable must not be null.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class PelvetroCashierConfigUpdateValidator : AbstractValidator<PelvetroCashierConfigUpdateDto>
{
    public PelvetroCashierConfigUpdateValidator()
    {
        RuleFor(x => x.MenuId).GreaterThan(0);
        RuleFor(x => x.Editable).NotNull();
    }
}
