/*
 * Builds a signed access token and refresh token from TokenParams and returns both in an
 * AuthenticationDto. The access token carries the user identity, client data, language defaults,
 * authority ids, managed organisations and roles. The refresh token carries only the id and
 * stamps. Both tokens are HS256-signed with the same key, taken from AppConfig.JwtSecretKey, so
 * AppConfig.PullConfig must have run. The returned DTO echoes several parameter values beside the
 * encoded tokens.
 */
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using Bellavex.Restaurant.Business.Config;
using Bellavex.Restaurant.Business.Services.Authentication.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;

namespace Bellavex.Restaurant.Business.Helpers
{
    public class TokenBuilder
    {

        private readonly AppConfig _config;

        public TokenBuilder(AppConfig config)
        {
            _config = config;
        }

        public AuthenticationDto GetToken(TokenParams prm)
        {
            // The Claim constructor rejects a null value, so each string field here must be
            // non-null. Only Email falls back to "".
            var claims = new List<Claim>
            {
                new Claim("Id", prm.Id.ToString()),
                new Claim("SecurityStamp", prm.TokenSecurityStamp),
                new Claim("ClientStamp", prm.ClientStamp),
                new Claim("DefaultTranslateLanguageId", prm.DefaultTranslateLanguageId.ToString()),
                new Claim("DefaultTranslateLanguageCode", prm.DefaultTranslateLanguageCode),
                new Claim("OrganizationId", prm.OrganizationId),
                new Claim("FullName", prm.FullName),
                new Claim("Email", prm?.Email ?? ""),
                new Claim("AppClientName", prm.AppClientName),
                new Claim("AppClientId", prm.AppClientId),
                new Claim("AppClientUuid", prm.AppClientUuid)
            };


            // Adds one Authority claim per id. For example, ids 4 and 7 give two claims with the
            // values "4" and "7".
            foreach (int item in prm.UserAuthorityIds)
            {
                claims.Add(new Claim("Authority", item.ToString()));
            }

            // The id list is stored as a single JSON text claim tagged "JSON_ARRAY". For example,
            // ids 2 and 5 become "[2,5]".
            claims.Add(new Claim("ManageOrganizations", JsonConvert.SerializeObject(prm.ManageOrganizationIds), "JSON_ARRAY"));

            foreach (string item in prm.Roles)
                claims.Add(new Claim(ClaimTypes.Role, item));

            // The signing key is the UTF-8 bytes of the configured secret and is shared by both
            // tokens.
            SymmetricSecurityKey key = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(_config.JwtSecretKey));

            // The refresh token uses RefreshSecurityStamp, not the access token's stamp, and is
            // marked by RefreshToken = "true".
            var refreshTokenClaims = new List<Claim>
            {
                new Claim("RefreshToken", "true"),
                new Claim("Id", prm.Id.ToString()),
                new Claim("ClientStamp", prm.ClientStamp),
                new Claim("SecurityStamp", prm.RefreshSecurityStamp)
            };

            // A call at 10:00 local time gives an access expiry of 22:00 and a refresh expiry of
            // 10:00 three days later.
            DateTime? tokenExpiration = DateTime.Now.ToLocalTime().AddHours(12);

            DateTime? refreshTokenExpiration = DateTime.Now.ToLocalTime().AddDays(3);

            JwtSecurityToken token = new JwtSecurityToken(
                claims: claims,
                expires: tokenExpiration,
                 signingCredentials: new Microsoft.IdentityModel.Tokens.SigningCredentials(key, "HS256"));


            JwtSecurityToken refreshToken = new JwtSecurityToken(
                claims: refreshTokenClaims,
                expires: refreshTokenExpiration,
                signingCredentials: new Microsoft.IdentityModel.Tokens.SigningCredentials(key, "HS256"));

            // Expiration and RefreshExpiration are read back from ValidTo, which is in UTC. Role
            // takes only the first entry, so an empty Roles collection makes this indexing throw.
            return new AuthenticationDto()
            {
                Id = prm.Id,
                Role = prm.Roles[0],
                Token = new JwtSecurityTokenHandler().WriteToken(token),
                RefreshToken = new JwtSecurityTokenHandler().WriteToken(refreshToken),
                Expiration = token.ValidTo,
                RefreshExpiration = refreshToken.ValidTo,
                DefaultTranslateLanguageId = prm.DefaultTranslateLanguageId,
                DefaultTranslateLanguageCode = prm.DefaultTranslateLanguageCode,
                ManageOrganizationIds = prm.ManageOrganizationIds,
                Authority = prm.UserAuthorityIds
            };
        }
    }
}
