/*
 * Rejects stock receipt creation requests whose receipt type is not a defined enum member.
 */
using Bellavex.Restaurant.Entity.Enums;
using FluentValidation;

namespace Bellavex.Restaurant.Business.Services.Stock;

public class StockReceiptCreateDtoValidator : AbstractValidator<StockReceiptCreateDto> {
    public StockReceiptCreateDtoValidator(){
        RuleFor( x => x.StockReceiptType)
            .IsInEnum();
    }
}
