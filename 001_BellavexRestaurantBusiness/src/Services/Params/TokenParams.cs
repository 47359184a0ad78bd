/*
 * Collects the data for issuing a token: roles, user id, authority and managed organization ids,
 * token, client and refresh stamps, default translation language, app client identity, and portal
 * name, email and organization id.
 */
using System.Collections.Generic;

namespace Bellavex.Restaurant.Business.Services.Params
{
	public class TokenParams
	{
		public IList<string> Roles { get; set; }
		public int Id { get; set; }
		public List<int> UserAuthorityIds { get; set; }
		public List<int> ManageOrganizationIds { get; set; }
		public string TokenSecurityStamp { get; set; }
		public string ClientStamp { get; set; }
		public string RefreshSecurityStamp { get; set; }
		public int DefaultTranslateLanguageId { get; set; }
		public string DefaultTranslateLanguageCode { get; set; }
		public string AppClientName { get; set; }
		public string AppClientId { get; set; }
		public string AppClientUuid { get; set; }

		//Portal Info
		public string FullName { get; set; }
		public string Email { get; set; }
		public string OrganizationId { get; set; }
	}
}
