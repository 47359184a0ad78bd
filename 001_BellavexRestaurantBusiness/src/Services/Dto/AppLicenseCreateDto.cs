/*
 * Holds an activation key and an optional nullable organization id.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class AppLicenseCreateDto {
        public string ActivationKey { get; set; }
        public int? OrganizationId { get; set; }

    }
}
