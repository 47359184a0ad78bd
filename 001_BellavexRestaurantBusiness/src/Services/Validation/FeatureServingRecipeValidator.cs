/*
 * Validates recipe DTOs that tie a feature to a serving. Creation checks for a positive ServingId
 * and FeatureId, then runs the item Sub validator on every entry in Items.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation {
	public class FeatureServingRecipeCreateValidator : AbstractValidator<FeatureServingRecipeCreateDto> {
		public FeatureServingRecipeCreateValidator() {
			RuleFor(x => x.ServingId).GreaterThan(0);
			RuleFor(x => x.FeatureId).GreaterThan(0);
			// Failures from an item are reported under that item's index, for example
			// Items[2].MaterialId.
			RuleForEach(x => x.Items).SetValidator(new FeatureServingRecipeItemSubCreateValidator());
		}
	}

	public class FeatureServingRecipeUpdateValidator : AbstractValidator<FeatureServingRecipeUpdateDto> {
		public FeatureServingRecipeUpdateValidator() {
		}
	}
}
