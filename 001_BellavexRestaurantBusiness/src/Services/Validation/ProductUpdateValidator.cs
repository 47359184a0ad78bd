/*
 * Checks a product update request. Unlike the create check, it requires a language id and non-null
 * tax and report group ids, but does not test their sign.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation
{
    public class ProductUpdateValidator : AbstractValidator<ProductUpdateDto>
    {
        public ProductUpdateValidator()
        {
            RuleFor(x => x.Name).NotEmpty().Length(2, 120);
            RuleFor(x => x.LanguageId).NotEmpty();
            RuleFor(x => x.TaxDefinitionId).NotNull();
            RuleFor(x => x.ReportGroupId).NotNull();
            // Together with the guarded per-element rules below, each id array must be present but
            // may be empty. A non-empty array must contain no zero.
            RuleFor(x => x.FeatureGroupIds).NotNull();
            RuleFor(x => x.MenuGroupIds).NotNull();
            RuleFor(x => x.PrinterIds).NotNull();
            RuleForEach(x => x.FeatureGroupIds).NotEqual(0).When(x => x.FeatureGroupIds is { Length: > 0 });
            RuleForEach(x => x.MenuGroupIds).NotEqual(0).When(x => x.MenuGroupIds is { Length: > 0 });
            RuleForEach(x => x.PrinterIds).NotEqual(0).When(x => x.PrinterIds is { Length: > 0 });
            RuleFor(x => x.StockMeasureUnitId).GreaterThan(0);
        }
    }
}
