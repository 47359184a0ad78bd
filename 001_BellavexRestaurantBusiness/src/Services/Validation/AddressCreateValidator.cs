/*
 * FluentValidation rules for creating an address: both ids must be positive, District must be
 * 2–100 characters and GeneralAddress 2–350, with blank text rejected.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class AddressCreateValidator : AbstractValidator<AddressCreateDto>
{
    public AddressCreateValidator()
    {
        RuleFor(x => x.CountryId).NotEmpty().GreaterThan(0);
        RuleFor(x => x.ProvinceId).NotEmpty().GreaterThan(0);
        RuleFor(x => x.District).NotEmpty().Length(2, 100);
        RuleFor(x => x.GeneralAddress).NotEmpty().Length(2, 350);
    }
}
