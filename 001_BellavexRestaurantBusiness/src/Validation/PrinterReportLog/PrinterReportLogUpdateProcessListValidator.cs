/*
 * FluentValidation rules for a processed-ids batch: checks every id, requires a non-empty list,
 * and requires a client UUID.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Business.Validation;

namespace Bellavex.Restaurant.Business.Validation.PrinterReportLog;

public class PrinterReportLogUpdateProcessListValidator :
  AbstractValidator<
    PrinterReportLogUpdateProcessDto>
{
  public PrinterReportLogUpdateProcessListValidator()
  {
    // Each element goes through the single-item validator.
    RuleForEach(x => x.ProcessedIds)
      .SetValidator(new
        PrinterReportLogUpdateProcessValidator())
      ;

    // An empty list fails here even though no per-item rule runs.
    RuleFor(x => x.ProcessedIds.Count)
      .GreaterThan(0)
      ;
    RuleFor(x => x.ClientUuid)
      .NotNull().NotEmpty()
      ;
  }
}
