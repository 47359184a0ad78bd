/*
 * Validates an item added to a stock receipt: price and quantity must not be negative, the unit id
 * must be positive, and the item must name exactly one product or material.
 */
using Bellavex.Restaurant.Entity.Enums;
using FluentValidation;

namespace Bellavex.Restaurant.Business.Services.Stock;

public class StockReceiptItemAddDtoValidator : AbstractValidator<StockReceiptItemAddDto> {
    public StockReceiptItemAddDtoValidator() {
        // Zero passes here and for quantity; only negative values fail.
        RuleFor(x => x.UnitPrice)
            .GreaterThanOrEqualTo(0);

        RuleFor(x => x.Quantity)
            .GreaterThanOrEqualTo(0);

        RuleFor(x => x.StockMeasureUnitId)
            .GreaterThan(0);

        // With the next rule this means exactly one: both missing fails here, and both set fails
        // below.
        RuleFor(x => x)
            .Must(x => x.ProductId.HasValue || x.MaterialId.HasValue)
            .WithMessage("Product or Material is required");

        RuleFor(x => x)
            .Must(x => !x.ProductId.HasValue || !x.MaterialId.HasValue)
            .WithMessage("Product and Material can not be set at the same time");


    }
}
