/*
 * Holds an activation key and a nullable organization id, with two constructors.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class AppLicenseUpdateDto {
        public string ActivationKey { get; set; }
        public int? OrganizationId { get; set; }
        public AppLicenseUpdateDto() {

        }
        /// <summary>
        /// The int argument widens to int?, so this constructor always leaves OrganizationId
        /// non-null.
        /// </summary>
        public AppLicenseUpdateDto(string activationKey, int organizationId) {
            ActivationKey = activationKey;
            OrganizationId = organizationId;
        }
    }
}
