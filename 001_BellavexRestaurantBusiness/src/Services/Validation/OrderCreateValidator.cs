/*
 * Rejects an order-creation request unless the employee, order source, order type and end-of-day
 * ids are all greater than zero, so any zero or negative id fails.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class OrderCreateValidator : AbstractValidator<OrderCreateDto>
{
    public OrderCreateValidator()
    {
        RuleFor(x => x.EmployeeId).GreaterThan(0);
        RuleFor(x => x.OrderSourceId).GreaterThan(0);
        RuleFor(x => x.OrderTypeId).GreaterThan(0);
        RuleFor(x => x.EndOfDayId).GreaterThan(0);
    }
}
