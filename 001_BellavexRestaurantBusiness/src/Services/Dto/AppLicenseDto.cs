/*
 * A licence as ApplicationLicenceDto describes it, tied to one organization.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class AppLicenseDto : ApplicationLicenceDto {
        public int OrganizationId { get; set; }
    }
}
