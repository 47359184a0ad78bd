/*
 * Checks each item inside a recipe create request. The material id must be positive, and the
 * quantity must exceed -1, so zero is accepted.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation
{
    public class ServingRecipeItemSubCreateValidator : AbstractValidator<ServingRecipeItemSubCreateDto>
    {
        public ServingRecipeItemSubCreateValidator()
        {
            this.RuleFor(x => x.MaterialId).GreaterThan(0);
            this.RuleFor(x => x.Quantity).GreaterThan(-1);
        }
    }
}
