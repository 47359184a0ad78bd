/*
 * Validates a printer client device registration: the client UUID must be non-null and non-empty,
 * and each printer name entry is checked by PrinterClientDeviceValidator.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class PrinterClientDeviceListValidator : AbstractValidator<PrinterClientDeviceCreateDto>
{
    public PrinterClientDeviceListValidator()
    {
        RuleFor(x => x.ClientUuid).NotNull().NotEmpty();
        RuleForEach(x => x.PrinterNameList).SetValidator(new PrinterClientDeviceValidator());
    }
}
