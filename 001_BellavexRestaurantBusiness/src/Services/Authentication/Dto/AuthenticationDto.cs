/*
 * Carries an authentication result: access and refresh tokens with separate expiry times, the
 * user's id and role, default translation language, authority ids and managed organization ids.
 */
using System;
using System.Collections.Generic;

namespace Bellavex.Restaurant.Business.Services.Authentication.Dto
{
	public class AuthenticationDto
	{
		public string Token { get; set; }
		public string RefreshToken { get; set; }
		public DateTime Expiration { get; set; }
		public DateTime RefreshExpiration { get; set; }
		public int DefaultTranslateLanguageId { get; set; }
		public string DefaultTranslateLanguageCode { get; set; }
		public List<int> ManageOrganizationIds { get; set; }
		public int Id { get; set; }
		public string Role { get; set; }
		public List<int> Authority { get; set; }
	}
}
