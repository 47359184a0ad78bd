/*
 * Application record with every scalar held as a string, including times and the user count. It
 * also carries a list of per-addon client counts.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {

    public class SysApplicationDto {
        public string Id { get; set; }
        public string Code { get; set; }
        public string Status { get; set; }
        public string TimeAct { get; set; }
        public string TimeUpdate { get; set; }
        public string UserCount { get; set; }
        public string LastUsageTime { get; set; }
        public System.Collections.Generic.List<SysAddonCountDto> AddonCount { get; set; }
    }
}
