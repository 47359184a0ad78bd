/*
 * Holds API-wide settings as one flat record with an int key. It covers language, currency, the
 * error-message language, optional organization and company ids, and a set of branch and
 * central-API flags.
 */
namespace Bellavex.Restaurant.Entity
{
    public class PelvetroApiConfig : IEntityWithIntKey
    {
        public int Id { get; set; }
        /// <summary>
        /// Language and currency are each stored as an id plus a code. Nothing here keeps the two
        /// halves of a pair consistent, so whoever writes one must also write the other.
        /// </summary>
        public int SystemLanguageId { get; set; }
        public string SystemLanguageCode { get; set; }
        public bool CentralApi { get; set; }
        public int? SystemDefinedOrganizationId { get; set; }
        public int? SystemDefinedCompanyId { get; set; }
        public int CurrencyUnitId { get; set; }
        public string CurrencyUnitCode { get; set; }
        public string ErrorMessageLanguageCode { get; set; }
        public bool SystemDefined { get; set; }
        public bool BranchNotProcessRecord { get; set; }
        public bool BranchAdminManageCentral { get; set; }
        public bool BranchNotProcessCentralRecord { get; set; }
        public bool BranchClonedInCentralApi { get; set; }
        public bool BranchNotProcessInCentralApi { get; set; }
        public string Authority { get; set; }
    }
}
