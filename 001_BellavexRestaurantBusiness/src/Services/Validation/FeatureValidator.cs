/*
 * Validates feature DTOs: creation requires an AdditionalPrice value, a name of 2 to 120
 * characters and no zero group id, and the translation Sub validator checks the language only for
 * named entries.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation {
	public class FeatureCreateValidator : AbstractValidator<FeatureCreateDto> {
		public FeatureCreateValidator() {
			RuleForEach(x => x.FeatureGroupIds).NotEqual(0);
			RuleFor(x => x.AdditionalPrice).NotNull();
			RuleFor(x => x.Name).Length(2, 120).NotEmpty();
		}
	}

	public class FeatureTranslateSubValidator : AbstractValidator<FeatureTranslateCreateDto> {
		public FeatureTranslateSubValidator() {
			// A translation with NameTranslate set but LanguageId 0 fails, while one with no name
			// passes whatever its LanguageId.
			RuleFor(x => x.LanguageId).GreaterThan(0).When(x => !string.IsNullOrEmpty(x.NameTranslate));
		}
	}
}
