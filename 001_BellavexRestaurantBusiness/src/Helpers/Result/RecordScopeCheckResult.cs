/*
 * Holds organisation scope flags, default ids and an optional ErrorCode.
 */
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Helpers.Result
{
    public class RecordScopeCheckResult
    {
        public bool CentralOrganization { get; set; }
        public int DefaultLanguageId { get; set; }
        public int DefaultCurrencyUnitId { get; set; }
        /// <summary>
        /// Starts at 3 unless a caller overrides it.
        /// </summary>
        public int RecordScopeId { get; set; } = 3;

        public ErrorTypeEnum? ErrorCode { get; set; }
    }
}
