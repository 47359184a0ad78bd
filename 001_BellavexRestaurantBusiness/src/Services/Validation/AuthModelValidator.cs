/*
 * Checks login requests: password login needs a non-blank user name or mail and a password, and
 * PIN login needs a user name and a PIN.
 */
using FluentValidation;
using Bellavex.Restaurant.Business.Services.Dto;

namespace Bellavex.Restaurant.Business.Services.Validation {
	public class LoginModelValidator : AbstractValidator<LoginDto> {
		public LoginModelValidator() {
			RuleFor(x => x.UserNameOrMail)
				.NotEmpty();
			RuleFor(x => x.Password)
				.NotEmpty();
		}
	}
	public class PinLoginValidator : AbstractValidator<PinLoginDto> {
		public PinLoginValidator() {
			RuleFor(x => x.UserName)
				.NotEmpty();
			// Length(4) demands exactly four characters, so "123" and "12345" both fail.
			RuleFor(x => x.Pin)
				.NotEmpty().Length(4);
		}
	}
}
