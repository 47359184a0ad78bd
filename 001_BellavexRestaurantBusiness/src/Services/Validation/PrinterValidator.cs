/*
 * Holds the printer create and update rules, which share a 3-to-150-character name, a positive
 * client device id, positive product ids, and a table group id checked only when one is given.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class PrinterCreateValidator : AbstractValidator<PrinterCreateDto>
{
    public PrinterCreateValidator()
    {
        RuleFor(x => x.Name).Length(3, 150).NotEmpty();
        RuleFor(x => x.TableGroupId).GreaterThan(0).When(x => x.TableGroupId.HasValue);
        RuleFor(x => x.PrinterClientDeviceId).GreaterThan(0);
        RuleForEach(x => x.ProductIds).GreaterThan(0);
        RuleFor(x => x.PrinterClientDeviceId).GreaterThan(0);
    }
}

public class PrinterUpdateValidator : AbstractValidator<PrinterUpdateDto>
{
    public PrinterUpdateValidator()
    {
        RuleFor(x => x.Name).Length(3, 150).NotEmpty();
        RuleFor(x => x.PrinterClientDeviceId).GreaterThan(0);
        RuleFor(x => x.TableGroupId).GreaterThan(0).When(x => x.TableGroupId.HasValue);
        // The When condition skips the per-item check for a null or empty product id array; with
        // {3, 0} the 0 fails.
        RuleForEach(x => x.ProductIds).GreaterThan(0).When(x => x.ProductIds != null && x.ProductIds.Length > 0);
    }
}
