/*
 * Ids for the kinds of claim in use, numbered 1 to 9 in sequence and then in spaced groups from 10
 * to 50.
 */
namespace Bellavex.Restaurant.Entity.Enums
{
    public enum AuthorityClaimTypeEnum : int
    {
        Permission = 1,
        RefreshToken = 2,
        Id = 3,
        Authority = 4,
        SecurityStamp = 5,
        Role = 6,

        DefaultTranslateLanguageId = 7,
        DefaultTranslateLanguageCode = 8,
        ClientStamp = 9,
        ManageOrganizations = 10,
        AppClientName = 20,
        AppClientId = 21,
        AppClientUuid = 22,
        OrganizationId = 30,
        FullName = 40,
        Email = 50
    }
}
