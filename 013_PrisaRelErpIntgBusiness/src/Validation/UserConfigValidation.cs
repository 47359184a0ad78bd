/*
 * Treats the user configuration as valid only when all five string settings hold non-whitespace
 * text and both numeric ids are positive.
 */
using PrisaRel.ErpIntg.Business.Params;

namespace PrisaRel.ErpIntg.Business.Validation
{
    public static class UserConfigValidation
    {
        public static bool UserConfigIsValid(UserConfigParams userConfigParams)
        {
            // A single false in the list makes Contains(false) true, so the negated result is
            // false.
            return !new List<bool>
            {
                !string.IsNullOrWhiteSpace(userConfigParams.Username),
                !string.IsNullOrWhiteSpace(userConfigParams.Password),
                !string.IsNullOrWhiteSpace(userConfigParams.API_URL),
                !string.IsNullOrWhiteSpace(userConfigParams.ClientId),
                !string.IsNullOrWhiteSpace(userConfigParams.Ip),
                userConfigParams.CompanyID > 0,
                userConfigParams.CPeriodID > 0
            }.Contains(false);
        }
    }
}
