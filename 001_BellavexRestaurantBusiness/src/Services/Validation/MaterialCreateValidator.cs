/*
 * Validates a new material: its name must be 2 to 150 characters and its stock measure unit id
 * above zero.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class MaterialCreateValidator : AbstractValidator<MaterialCreateDto>
{
    public MaterialCreateValidator()
    {
        RuleFor(x => x.Name).Length(2,150).NotEmpty(); 
        RuleFor(x => x.StockMeasureUnitId).GreaterThan(0);
    }
}
