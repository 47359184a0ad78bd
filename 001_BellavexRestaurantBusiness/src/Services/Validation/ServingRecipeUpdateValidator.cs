/*
 * Declares no rules, so any field values in a serving recipe update pass validation.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation
{
    public class ServingRecipeUpdateValidator : AbstractValidator<ServingRecipeUpdateDto>
    {
        public ServingRecipeUpdateValidator()
        {
        }
    }
}
