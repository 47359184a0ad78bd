/*
 * Result shape for record configuration: scope ids and name, organisation flag, default language
 * and currency ids, and an optional ErrorCode.
 */
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Result
{
    public class RecordConfigurationResult
    {
        public int SystemRecordScopeId { get; set; }
        public bool CentralOrganization { get; set; }
        public int DefaultLanguageId { get; set; }
        public int DefaultCurrencyUnitId { get; set; }
        public string? RecordScope { get; set; }
        /// <summary>
        /// Defaults to 3, while SystemRecordScopeId has no default.
        /// </summary>
        public int RecordScopeId { get; set; } = 3;
        public ErrorTypeEnum? ErrorCode { get; set; }
    }
}
