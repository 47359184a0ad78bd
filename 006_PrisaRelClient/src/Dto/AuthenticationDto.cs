/*
 * Holds the data from the sign-in reply: an access token and a refresh token with their expiry
 * times, plus an id, role, default language values and lists of organization and authority ids.
 */
using System;
using System.Collections.Generic;

namespace PrisaRel.Client.Dto;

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
