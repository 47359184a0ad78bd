/*
 * Checks a single recipe item: the recipe id and material id must both be positive.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation
{
    public class ServingRecipeItemCreateValidator : AbstractValidator<ServingRecipeItemCreateDto>
    {
        public ServingRecipeItemCreateValidator()
        {
            this.RuleFor(x => x.ServingRecipeId).GreaterThan(0);
            this.RuleFor(x => x.MaterialId).GreaterThan(0);
            // GreaterThan(-1) admits zero, so a quantity of 0 passes while -1 is rejected.
            this.RuleFor(x => x.Quantity).GreaterThan(-1);
        }
    }
}
