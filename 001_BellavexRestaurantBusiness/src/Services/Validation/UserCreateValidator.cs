/*
 * Validates new users. Name, last name and username need 2 to 100 characters, email is required
 * and well-formed, and a role id is required.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation
{
    public class UserCreateValidator : AbstractValidator<UserCreateDto>
    {
        public UserCreateValidator()
        {
            RuleFor(x => x.Name).NotEmpty().Length(2, 100);
            RuleFor(x => x.LastName).NotEmpty().Length(2, 100);
            RuleFor(x => x.UserName).NotEmpty().Length(2, 100);
            RuleFor(x => x.Email).NotEmpty().EmailAddress();
            RuleFor(x => x.RoleId).NotEmpty().NotNull();

            // Only for RoleId 2, ManageOrganizationIds must be non-null and non-empty, with every
            // entry above 0; for example, [3, 0] fails on its second item. Other roles skip this
            // check.
            When(x => x.RoleId == 2, () =>
            {
                RuleFor(x => x.ManageOrganizationIds).NotNull().NotEmpty()
                    .ForEach(x => x.GreaterThan(0));
            });
        }
    }
}
