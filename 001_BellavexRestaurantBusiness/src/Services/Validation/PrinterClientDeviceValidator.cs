/*
 * Checks a single printer name entry, which PrinterClientDeviceListValidator runs for each item:
 * the name must be non-null and non-empty.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class PrinterClientDeviceValidator : AbstractValidator<PrinterClientDeviceCreateSubDto>
{
    public PrinterClientDeviceValidator()
    {
        RuleFor(x => x.PrinterName).NotNull().NotEmpty();
    }
}
