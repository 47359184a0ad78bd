/*
 * Requires a new serving type name that is non-empty and between 2 and 120 characters, inclusive.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation
{
    public class ServingTypeCreateValidator : AbstractValidator<ServingTypeCreateDto>
    {
        public ServingTypeCreateValidator()
        {
            this.RuleFor(x => x.Name).NotEmpty().Length(2, 120);
        }
    }
}
