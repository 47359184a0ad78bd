/*
 * Validates a new menu group: Active must be present, the name 2 to 200 characters, and the menu
 * id and each product id positive.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class MenuGroupCreateValidator : AbstractValidator<MenuGroupCreateDto>
{
    public MenuGroupCreateValidator()
    {
        RuleFor(x => x.Active).NotNull();
        RuleFor(x => x.Name).Length(2,200).NotEmpty();
        RuleFor(x => x.MenuId).GreaterThan(0);
        RuleForEach(x => x.ProductIds).GreaterThan(0);
    }
}
