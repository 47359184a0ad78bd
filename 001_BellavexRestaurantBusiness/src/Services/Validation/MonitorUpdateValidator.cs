/*
 * Validates a monitor update by checking only its name, which must be 3 to 150 characters.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class MonitorUpdateValidator : AbstractValidator<MonitorUpdateDto>
{
    public MonitorUpdateValidator()
    {
        RuleFor(x => x.Name).Length(3,150).NotEmpty();
    }
}
