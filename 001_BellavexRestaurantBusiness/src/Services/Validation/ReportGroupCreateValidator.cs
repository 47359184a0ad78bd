/*
 * Requires a report group name that is non-empty and between 3 and 150 characters, inclusive.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation
{
    public class ReportGroupCreateValidator:AbstractValidator<ReportGroupCreateDto>
    {
        public ReportGroupCreateValidator()
        {
            RuleFor(x => x.Name).NotEmpty().Length(3, 150);
        }
    }
}
