/*
 * Address rules plus a UserId above 0. UserId has no NotEmpty, so a value of 0 yields a single
 * GreaterThan error.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class UserAddressCreateValidator : AbstractValidator<UserAddressCreateDto>
{
    public UserAddressCreateValidator()
    {

        // For these ids, 0 fails both NotEmpty and GreaterThan, while a negative value fails only
        // GreaterThan.
        RuleFor(x => x.CountryId).NotEmpty().GreaterThan(0);
        RuleFor(x => x.ProvinceId).NotEmpty().GreaterThan(0);
        RuleFor(x => x.District).NotEmpty().Length(2, 100);
        RuleFor(x => x.GeneralAddress).NotEmpty().Length(2, 350);
        RuleFor(x => x.UserId).GreaterThan(0);

    }
}
