/*
 * Checks a new serving recipe. Its serving id must be positive, and each entry in Items is checked
 * by ServingRecipeItemSubCreateValidator.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation
{
    public class ServingRecipeCreateValidator : AbstractValidator<ServingRecipeCreateDto>
    {
        public ServingRecipeCreateValidator()
        {
            this.RuleFor(x => x.ServingId).GreaterThan(0);
            this.RuleForEach(x => x.Items).SetValidator(new ServingRecipeItemSubCreateValidator());
        }
    }
}
