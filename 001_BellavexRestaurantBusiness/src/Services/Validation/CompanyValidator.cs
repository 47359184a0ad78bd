/*
 * Company create and update DTOs share one rule: the name must be non-blank and 3 to 150
 * characters long, inclusive.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation {
	public class CompanyCreateValidator : AbstractValidator<CompanyCreateDto> {
		public CompanyCreateValidator() {
			// Length lets null through, but NotEmpty catches it, so "Ab" fails on length and null
			// fails on emptiness.
			RuleFor(x => x.Name).Length(3, 150).NotEmpty();
		}
	}

	public class CompanyUpdateValidator : AbstractValidator<CompanyUpdateDto> {
		public CompanyUpdateValidator() {
			RuleFor(x => x.Name).Length(3, 150).NotEmpty();
		}
	}
}
