/*
 * Rejects a printer report log process update item whose processed id is zero or negative; an id
 * of 1 or more passes.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class PrinterReportLogUpdateProcessValidator : AbstractValidator<PrinterReportLogUpdateProcessSubDto>
{
    public PrinterReportLogUpdateProcessValidator()
    {
        RuleFor(x => x.ProcessedId).GreaterThan(0);
    }
}
