/*
 * Both license DTO validators apply one rule: the activation key must be non-blank, and NotEmpty
 * fails on null, empty or whitespace-only text.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation {
	public class AppLicenseCreateValidator : AbstractValidator<AppLicenseCreateDto> {
		public AppLicenseCreateValidator() {
			RuleFor(x => x.ActivationKey).NotNull().NotEmpty();
		}
	}

	public class AppLicenseUpdateValidator : AbstractValidator<AppLicenseUpdateDto> {
		public AppLicenseUpdateValidator() {
			RuleFor(x => x.ActivationKey).NotNull().NotEmpty();
		}
	}
}
