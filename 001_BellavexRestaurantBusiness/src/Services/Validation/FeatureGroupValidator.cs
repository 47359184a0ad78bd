/*
 * Validates feature-group DTOs and their translations. Create and update require a MultipleSelect
 * value, a name of 2 to 120 characters and no zero entries in FeatureIds, and update also requires
 * a non-empty LanguageId. The translation DTO has two validators: a lenient Sub variant and a
 * strict one.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation {
	public class FeatureGroupCreateValidator : AbstractValidator<FeatureGroupCreateDto> {
		public FeatureGroupCreateValidator() {
			RuleFor(x => x.MultipleSelect).NotNull();
			RuleFor(x => x.Name).Length(2, 120).NotEmpty();

			// Each id is checked on its own, so [3, 0, 7] fails once at index 1, while an empty
			// list passes.
			RuleForEach(x => x.FeatureIds).NotEqual(0);
		}
	}

	public class FeatureGroupTranslateSubValidator : AbstractValidator<FeatureGroupTranslateCreateDto> {
		public FeatureGroupTranslateSubValidator() {
			// LanguageId is checked only when a translated name is present, so an entry with a
			// blank name and LanguageId 0 passes.
			RuleFor(x => x.LanguageId).GreaterThan(0).When(x => !string.IsNullOrEmpty(x.NameTranslate));
		}
	}

	public class FeatureGroupTranslateValidator : AbstractValidator<FeatureGroupTranslateCreateDto> {
		public FeatureGroupTranslateValidator() {
			// Here both fields are required in every case, unlike the Sub variant.
			RuleFor(x => x.LanguageId).GreaterThan(0);
			RuleFor(x => x.NameTranslate).NotEmpty();
		}
	}

	public class FeatureGroupUpdateValidator : AbstractValidator<FeatureGroupUpdateDto> {
		public FeatureGroupUpdateValidator() {
			RuleFor(x => x.LanguageId).NotEmpty();
			RuleFor(x => x.MultipleSelect).NotNull();
			RuleFor(x => x.Name).Length(2, 120).NotEmpty();
			RuleForEach(x => x.FeatureIds).NotEqual(0);
		}
	}
}
