/*
 * Registration rules: username 3 to 120 characters, password 8 to 80, and an email that is present
 * and well-formed; NotEmpty rejects null, empty and whitespace-only strings.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation
{
    public class RegisterModelValidator : AbstractValidator<RegisterDto>
    {
        public RegisterModelValidator()
        {
            RuleFor(x => x.Username).NotEmpty().Length(3, 120);
            RuleFor(x => x.Password).NotEmpty().Length(8, 80);
            RuleFor(x => x.Email).NotEmpty().EmailAddress();
        }
    }
}
