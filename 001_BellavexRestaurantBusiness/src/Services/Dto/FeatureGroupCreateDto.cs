/*
 * Feature group input with selection limits, the feature ids to link and an active flag.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class FeatureGroupCreateDto {
        public string Name { get; set; }
        public bool? MultipleSelect { get; set; }
        /// <summary>
        /// Defaults to 1 when not given, while MaxElementSelectCount stays null.
        /// </summary>
        public int MaxSelectCount { get; set; } = 1;
        public int? MaxElementSelectCount { get; set; }
        public int[] FeatureIds { get; set; }
        public bool Active { get; set; }
    }
}
