/*
 * Applies the same name rule to updates: non-empty and 3 to 150 characters, inclusive.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation
{
    public class ReportGroupUpdateValidator : AbstractValidator<ReportGroupUpdateDto>
    {
        public ReportGroupUpdateValidator()
        {
            RuleFor(x => x.Name).NotEmpty().Length(3, 150);
        }
    }
}
