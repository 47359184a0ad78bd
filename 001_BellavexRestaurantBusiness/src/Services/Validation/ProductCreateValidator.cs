/*
 * Checks a new product request with FluentValidation: name length, positive tax, report group and
 * stock unit ids, and the nested default serving through DefaultServingCreateValidator.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation
{
    public class ProductCreateValidator : AbstractValidator<ProductCreateDto>
    {
        public ProductCreateValidator()
        {
            this.RuleFor(x => x.Name).NotEmpty().Length(2, 120);
            this.RuleFor(x => x.TaxDefinitionId).GreaterThan(0);
            this.RuleFor(x => x.ReportGroupId).GreaterThan(0);
            this.RuleFor(x => x.DefaultServing).SetValidator(new DefaultServingCreateValidator());
            // The When guard skips a null or empty array, so it passes. A non-empty array fails on
            // any zero element, so [3, 0] fails on its second entry.
            this.RuleForEach(x => x.FeatureGroupIds).NotEqual(0).When(x => x.FeatureGroupIds is { Length: > 0 });
            this.RuleForEach(x => x.MenuGroupIds).NotEqual(0).When(x => x.MenuGroupIds is { Length: > 0 });
            this.RuleForEach(x => x.PrinterIds).NotEqual(0).When(x => x.PrinterIds is { Length: > 0 });
            this.RuleFor(x => x.StockMeasureUnitId).GreaterThan(0);
        }
    }
}
