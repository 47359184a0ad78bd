/*
 * FluentValidation rules requiring UUID and ClientName to be present.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation
{
    public class AppClientRegistrationDtoValidator : AbstractValidator<AppClientRegistrationDto>
    {
        public AppClientRegistrationDtoValidator()
        {
            // NotEmpty already rejects null, so a null UUID fails both rules and reports two
            // errors.
            RuleFor(x => x.UUID).NotEmpty().NotNull();
            RuleFor(x => x.ClientName).NotNull().NotEmpty();
        }
    }
}
