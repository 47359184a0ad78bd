/*
 * Update shape for API-wide settings: system language and currency unit by id, error-message
 * language as a code string, and booleans for central and branch record handling.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class PelvetroApiConfigUpdateDto
    {
        public int SystemLanguageId { get; set; }
        public bool CentralApi { get; set; }
        public int CurrencyUnitId { get; set; }
        public string ErrorMessageLanguageCode { get; set; }
        public bool BranchNotProcessRecord { get; set; }
        public bool BranchAdminManageCentral { get; set; }
        public bool BranchNotProcessCentralRecord { get; set; }
        public bool BranchClonedInCentralApi { get; set; }
    }
}
