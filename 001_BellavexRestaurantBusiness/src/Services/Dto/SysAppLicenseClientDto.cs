namespace Bellavex.Restaurant.Business.Services.Dto {
    /// <summary>
    /// A licence client as the licence server returns it (lower-case JSON names).
    /// </summary>
    public class SysAppLicenseClientDto {
        public string id { get; set; }
        public string appid { get; set; }
        public string userhandler { get; set; }
    }
}
