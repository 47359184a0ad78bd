/*
 * Pairs an application id, held as text, with a client count.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class SysAddonCountDto {
        public string ApplicationId { get; set; }
        public int ClientCount { get; set; }
        /// <summary>
        /// Parses ApplicationId on each read: "12" gives 12, while null, non-numeric or
        /// out-of-range text gives 0.
        /// </summary>
        public int ApplicationIdAsInt {
            get {
                if (!int.TryParse(ApplicationId, out var result)) {
                    return 0;
                }

                return result;
            }
        }
    }
}
