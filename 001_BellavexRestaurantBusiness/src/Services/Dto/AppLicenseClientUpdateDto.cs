/*
 * Carries a license client's editable fields by plain settable properties, including a boolean
 * Status flag, with no logic.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class AppLicenseClientUpdateDto {
        public int SysLicenseId { get; set; }

        public string ClientName { get; set; }
        public string UUID { get; set; }
        public string ActivationKey { get; set; }
        public int ApplicationId { get; set; }
        public bool Status { get; set; }
    }
}
