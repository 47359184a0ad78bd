/*
 * Validates recipe-item DTOs that link a material to a feature-serving recipe. The create and
 * update forms require a positive MaterialId, a positive FeatureServingRecipeId and a non-negative
 * quantity. The Sub form, which FeatureServingRecipeCreateValidator applies to each item, omits
 * the recipe id and only requires a Quantity value.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation {
	public class FeatureServingRecipeItemCreateValidator : AbstractValidator<FeatureServingRecipeItemCreateDto> {
		public FeatureServingRecipeItemCreateValidator() {
			RuleFor(x => x.MaterialId).GreaterThan(0);
			// GreaterThan(-1) admits zero: a Quantity of 0 passes and -1 fails.
			RuleFor(x => x.Quantity).GreaterThan(-1);
			RuleFor(x => x.FeatureServingRecipeId).GreaterThan(0);
		}
	}

	public class FeatureServingRecipeItemSubCreateValidator : AbstractValidator<FeatureServingRecipeItemSubCreateDto> {
		public FeatureServingRecipeItemSubCreateValidator() {
			RuleFor(x => x.MaterialId).GreaterThan(0);
			RuleFor(x => x.Quantity).NotNull();
		}
	}

	public class FeatureServingRecipeItemUpdateValidator : AbstractValidator<FeatureServingRecipeItemUpdateDto> {
		public FeatureServingRecipeItemUpdateValidator() {
			RuleFor(x => x.MaterialId).GreaterThan(0);
			RuleFor(x => x.Quantity).GreaterThan(-1);
			RuleFor(x => x.FeatureServingRecipeId).GreaterThan(0);
		}
	}
}
