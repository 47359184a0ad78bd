/*
 * Applies the material creation rules to an update: a 2 to 150 character name and a positive stock
 * unit id.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class MaterialUpdateValidator : AbstractValidator<MaterialUpdateDto>
{
    public MaterialUpdateValidator()
    {
        RuleFor(x => x.Name).Length(2,150).NotEmpty();
        RuleFor(x => x.StockMeasureUnitId).GreaterThan(0);
    }
}
