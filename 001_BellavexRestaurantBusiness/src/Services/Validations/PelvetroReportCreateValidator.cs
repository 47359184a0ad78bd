/*
 * Validates a report-creation request with FluentValidation: Name must be non-null, non-empty and
 * at most 2048 characters.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validations
{
    public class PelvetroReportCreateValidator : AbstractValidator<PelvetroReportCreateDto>
    {
        public PelvetroReportCreateValidator()
        {
            RuleFor(x => x.Name).NotNull().NotEmpty().MaximumLength(2048);
        }
    }
}
