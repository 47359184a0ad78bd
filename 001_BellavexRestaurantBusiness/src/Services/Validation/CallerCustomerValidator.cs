/*
 * Checks caller-customer input with FluentValidation: a name of 2 to 100 characters and a phone
 * number that is not empty. An address, when one is given, must pass AddressCreateValidator. The
 * update validator adds the same rules through Include.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation
{
    public class CallerCustomerCreateValidator : AbstractValidator<CallerCustomerCreateDto>
    {
        public CallerCustomerCreateValidator()
        {
            RuleFor(x => x.Name).NotEmpty().Length(2, 100);
            RuleFor(x => x.PhoneNumber).NotEmpty();
            // A null address is skipped; a given one follows the address rules.
            RuleFor(x => x.Address).SetValidator(new AddressCreateValidator());
        }
    }

    public class CallerCustomerUpdateValidator : AbstractValidator<CallerCustomerUpdateDto>
    {
        public CallerCustomerUpdateValidator()
        {
            Include(new CallerCustomerCreateValidator());
        }
    }
}
