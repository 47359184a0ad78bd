/*
 * Stores per-client numerator settings: three flags for which order kinds are included, plus
 * Editable. The record is tied to one AppClient.
 */
namespace Bellavex.Restaurant.Entity
{
    public class PelvetroNumeratorConfig : IEntityWithIntKey, IAppClientConfig
    {
        public int Id { get; set; }
        public int AppClientId { get; set; }
        public bool IsIncludeServeOrder { get; set; }
        public bool IsIncludePacketOrder { get; set; }
        public bool IsIncludeComeGetItOrder { get; set; }
        public bool Editable { get; set; }
        public AppClient AppClient { get; set; }
        /// <summary>
        /// Turns on all three include flags and Editable. These properties have no initializers, so
        /// a plain new leaves every one of them false.
        /// </summary>
        public static PelvetroNumeratorConfig Default(int appClientId) => new PelvetroNumeratorConfig
        {
            AppClientId = appClientId,
            IsIncludeComeGetItOrder = true,
            IsIncludePacketOrder = true,
            IsIncludeServeOrder = true,
            Editable = true,
        };
    }

}
