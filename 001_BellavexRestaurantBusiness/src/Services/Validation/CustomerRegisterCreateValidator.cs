/*
 * Checks customer registration input: name, last name and user name must not be empty and must be
 * 2 to 100 characters. Email must not be empty and must look like an address. Password must not be
 * empty and must be 8 to 80 characters.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation
{
    public class CustomerRegisterCreateValidator : AbstractValidator<CustomerRegisterDto>
    {
        public CustomerRegisterCreateValidator()
        {
            RuleFor(x => x.Name).NotEmpty().Length(2, 100);
            RuleFor(x => x.LastName).NotEmpty().Length(2, 100);
            RuleFor(x => x.UserName).NotEmpty().Length(2, 100);
            RuleFor(x => x.Email).NotEmpty().EmailAddress();
            RuleFor(x => x.Password).NotEmpty().Length(8, 80);
        }
    }
}
