/*
 * Data for registering one client under an application licence by its activation key, with the
 * licence end date and the record's timestamps.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class AppLicenseClientCreateDto {
        public string ActivationKey { get; set; }
        public int ApplicationId { get; set; }
        public string ClientName { get; set; }
        public string UUID { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
    }
}
