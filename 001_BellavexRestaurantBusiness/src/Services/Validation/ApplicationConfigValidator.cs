/*
 * Validates an ApplicationConfig entity: Key must be 1–120 characters and Value must not be empty.
 */
using FluentValidation;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class ApplicationConfigValidator : AbstractValidator<ApplicationConfig>
{
    public ApplicationConfigValidator()
    {
        RuleFor(x => x.Key).NotEmpty().Length(1, 120);
        RuleFor(x => x.Value).NotEmpty();
        // ApplicationId is checked only when Id is 0; any other Id skips this rule.
        When(x => x.Id == 0, () =>
        {
            RuleFor(x => x.ApplicationId).NotEmpty();
        });
    }
}
