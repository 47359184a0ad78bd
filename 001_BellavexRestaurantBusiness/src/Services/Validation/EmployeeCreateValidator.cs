using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation
{
    public class EmployeeCreateValidator : AbstractValidator<EmployeeCreateDto>
    {
        public EmployeeCreateValidator()
        {
            RuleFor(x => x.Name).NotEmpty().Length(2, 100);
            // Length only, not NotEmpty: the seeded staff have a blank last name of two spaces.
            RuleFor(x => x.LastName).NotNull().Length(2, 100);
            RuleFor(x => x.UserName).NotEmpty().Length(2, 100);
            RuleFor(x => x.Email).EmailAddress().When(x => !string.IsNullOrEmpty(x.Email));
            RuleFor(x => x.Password).NotEmpty();
            RuleFor(x => x.Pin).GreaterThan(999).LessThan(10000);
            RuleFor(x => x.RoleId).GreaterThan(0);
        }
    }
}
