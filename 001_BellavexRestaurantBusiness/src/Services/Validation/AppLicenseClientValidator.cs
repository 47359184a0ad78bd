/*
 * FluentValidation rules for license-client DTOs. Creation needs a positive application id, a
 * non-blank activation key and a non-blank UUID. Update also requires a client name and a Status
 * value.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation {
	public class AppLicenseClientCreateValidator : AbstractValidator<AppLicenseClientCreateDto> {
		public AppLicenseClientCreateValidator() {
			// GreaterThan(0) rejects zero and negative ids, so an id left at 0 fails.
			RuleFor(x => x.ApplicationId).GreaterThan(0);
			RuleFor(x => x.ActivationKey).NotNull().NotEmpty();
			RuleFor(x => x.UUID).NotNull().NotEmpty();
		}
	}

	public class AppLicenseClientUpdateValidator : AbstractValidator<AppLicenseClientUpdateDto> {
		public AppLicenseClientUpdateValidator() {
			RuleFor(x => x.ActivationKey).NotNull().NotEmpty();
			RuleFor(x => x.ApplicationId).GreaterThan(0);
			RuleFor(x => x.ClientName).NotNull().NotEmpty();
			RuleFor(x => x.UUID).NotNull().NotEmpty();
			RuleFor(x => x.Status).NotNull();
		}
	}
}
