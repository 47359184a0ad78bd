/*
 * Applies the same material and quantity rules to an item update. A zero quantity passes, because
 * the quantity only has to exceed -1.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation
{
    public class ServingRecipeItemUpdateValidator : AbstractValidator<ServingRecipeItemUpdateDto>
    {
        public ServingRecipeItemUpdateValidator()
        {
            this.RuleFor(x => x.MaterialId).GreaterThan(0);
            this.RuleFor(x => x.Quantity).GreaterThan(-1);
        }
    }
}
