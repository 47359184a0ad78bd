/*
 * FluentValidation rules for creating an app client.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Validation
{
    public class AppClientCreateValidator : AbstractValidator<AppClientCreateDto>
    {
        public AppClientCreateValidator()
        {
            // Fails when the key is null or empty. For strings, NotEmpty also rejects
            // whitespace-only text.
            RuleFor(x => x.ActivationKey).NotNull().NotEmpty();
        }
    }
}
