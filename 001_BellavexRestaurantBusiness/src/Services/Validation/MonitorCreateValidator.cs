/*
 * Validates a new monitor's 3 to 150 character name and its list of kitchen ids.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class MonitorCreateValidator : AbstractValidator<MonitorCreateDto>
{
    public MonitorCreateValidator()
    {
        RuleFor(x => x.Name).Length(3,150).NotEmpty();
        // RuleForEach skips a null list, so this rule makes the list mandatory, though an empty
        // list still passes.
        RuleFor(x => x.KitchenIds).NotNull();
        RuleForEach(x => x.KitchenIds).GreaterThan(0);
    }
}
