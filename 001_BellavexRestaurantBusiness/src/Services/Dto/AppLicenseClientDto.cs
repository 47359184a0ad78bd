/*
 * Plain data holder that pairs a license client's identity fields with its activation key and
 * three dates. It has only settable properties and no logic, so whatever fills it must do any
 * checking.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class AppLicenseClientDto {

        public int SysLicenseServiceId { get; set; }
        public string IdentityStamp { get; set; }
        public string ClientName { get; set; }
        public string UUID { get; set; }
        public int OrganizationId { get; set; }
        public int ApplicationId { get; set; }

        public int ActivationKeyId { get; set; }
        public string ActivationKey { get; set; }
        public System.DateTime EndDate { get; set; }
        public System.DateTime CreateDate { get; set; }
        public System.DateTime UpdateDate { get; set; }
    }
}
