/*
 * Validates the two report-update requests, one replacing content and one changing details. Both
 * require an Id above zero. ContentBase64 must be non-null and non-empty.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validations
{
    public class PelvetroReportUpdateContentValidator : AbstractValidator<PelvetroReportUpdateContentDto>
    {
        public PelvetroReportUpdateContentValidator()
        {
            RuleFor(x => x.Id).GreaterThan(0);
            RuleFor(x => x.ContentBase64).NotNull().NotEmpty();
        }
    }

    public class PelvetroReportUpdateDetailsValidator : AbstractValidator<PelvetroReportUpdateDetailsDto>
    {
        public PelvetroReportUpdateDetailsValidator()
        {
            RuleFor(x => x.Id).GreaterThan(0);
            // Only a length cap applies, so a null or empty Name passes here, unlike on create.
            RuleFor(x => x.Name).MaximumLength(2048);
        }
    }

}
