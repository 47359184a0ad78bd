/*
 * FluentValidation rules for creating an organisation: a bounded name, positive reference ids, and
 * no ZERO entries in the translation language list.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Validation
{
    public class OrganizationCreateValidator : AbstractValidator<OrganizationCreateDto>
    {
        public OrganizationCreateValidator()
        {
            // Name length must be between 3 and 150 inclusive. For example, "Ab" fails and "Abc"
            // passes.
            RuleFor(x => x.Name).NotEmpty().Length(3, 150);
            // NotEmpty rejects the type's default value, and the second rule requires the id to
            // exceed ZERO.
            RuleFor(x => x.CompanyId).NotEmpty().GreaterThan(RecordConstansDefinitions.ZERO);
            RuleFor(x => x.DefaultLanguageId).NotEmpty().GreaterThan(RecordConstansDefinitions.ZERO);
            RuleFor(x => x.DefaultCurrencyUnitId).NotEmpty().GreaterThan(RecordConstansDefinitions.ZERO);
            // Applies to each list element on its own, and an empty or missing list produces no
            // element errors.
            RuleForEach(x => x.LanguageForTranslateIds).NotEqual(RecordConstansDefinitions.ZERO);
        }
    }
}
