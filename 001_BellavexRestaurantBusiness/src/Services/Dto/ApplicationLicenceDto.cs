/*
 * A licence identified by its activation key, with its active flag, end date and record dates;
 * AppLicenseDto extends it with an organization.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class ApplicationLicenceDto {
        public int Id { get; set; }
        public string ActivationKey { get; set; }
        public bool Active { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
    }
}
