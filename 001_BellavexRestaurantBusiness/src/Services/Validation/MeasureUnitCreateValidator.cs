/*
 * Requires a new measure unit to have a non-empty name of at most 120 characters.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restoran.Contracts;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class MeasureUnitCreateValidator : AbstractValidator<MeasureUnitCreateDto>
{
    public MeasureUnitCreateValidator()
    {
        RuleFor(x => x.Name).Length(1,120).NotEmpty();
    }
}
