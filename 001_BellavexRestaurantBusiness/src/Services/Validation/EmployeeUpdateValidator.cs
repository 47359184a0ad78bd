/*
 * FluentValidation rules for employee updates. Name, last name and username are required at 2 to
 * 100 characters. Email is format-checked only when it is not null, and Active must not be null.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation
{
    public class EmployeeUpdateValidator : AbstractValidator<EmployeeUpdateDto>
    {
        public EmployeeUpdateValidator()
        {
            RuleFor(x => x.Name).NotEmpty().Length(2, 100);
            RuleFor(x => x.LastName).NotEmpty().Length(2, 100);
            RuleFor(x => x.UserName).NotEmpty().Length(2, 100);
            RuleFor(x => x.Email).EmailAddress().When(x => x.Email != null);
            RuleFor(x => x.Active).NotNull();
        }
    }
}
