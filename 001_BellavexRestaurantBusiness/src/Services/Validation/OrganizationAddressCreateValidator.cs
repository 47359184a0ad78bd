/*
 * Address creation rules as for other addresses, plus a positive OrganizationId.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation;

public class OrganizationAddressCreateValidator : AbstractValidator<OrganizationAddressCreateDto>
{
    public OrganizationAddressCreateValidator()
    {

        // Under FluentValidation's default cascade both checks run. An id of 0 fails NotEmpty and
        // GreaterThan, giving two errors, while -5 fails only GreaterThan.
        RuleFor(x => x.CountryId).NotEmpty().GreaterThan(0);
        RuleFor(x => x.ProvinceId).NotEmpty().GreaterThan(0);
        RuleFor(x => x.District).NotEmpty().Length(2, 100);
        RuleFor(x => x.GeneralAddress).NotEmpty().Length(2, 350);
        RuleFor(x => x.OrganizationId).GreaterThan(0);

    }
}
