/*
 * Address creation rules: positive country and province ids, a District of 2–100 characters and a
 * GeneralAddress of 2–350. Whitespace-only text fails NotEmpty.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class SubUserAddressCreateValidator : AbstractValidator<SubUserAddressCreateDto>
{
    public SubUserAddressCreateValidator()
    {
        RuleFor(x => x.CountryId).NotEmpty().GreaterThan(0);
        RuleFor(x => x.ProvinceId).NotEmpty().GreaterThan(0);
        RuleFor(x => x.District).NotEmpty().Length(2, 100);
        RuleFor(x => x.GeneralAddress).NotEmpty().Length(2, 350);
    }
}
