/*
 * Requires MenuId to be above 0; no other field of the DTO is checked here.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class PelvetroCashierConfigCreateValidator : AbstractValidator<PelvetroCashierConfigCreateDto>
{
    public PelvetroCashierConfigCreateValidator()
    {
        RuleFor(x => x.MenuId).GreaterThan(0);
    }
}
