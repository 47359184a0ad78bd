/*
 * Validates a new menu: Active must be present, the name must be 2 to 200 characters, and no menu
 * group id may be zero.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class MenuCreateValidator : AbstractValidator<MenuCreateDto>
{
    public MenuCreateValidator()
    {
        RuleFor(x => x.Active).NotNull();
        RuleFor(x => x.Name).Length(2,200).NotEmpty();
        RuleForEach(x => x.MenuGroupIds).NotEqual(0);
    }
}
