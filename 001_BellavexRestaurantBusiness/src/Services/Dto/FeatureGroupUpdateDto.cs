/*
 * Feature group update input: the same fields as the create input plus a LanguageId.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class FeatureGroupUpdateDto {
        public string Name { get; set; }
        public int LanguageId { get; set; }
        public bool? MultipleSelect { get; set; }
        public int[] FeatureIds { get; set; }
        /// <summary>
        /// Defaults to 1 when not given, as on the create input.
        /// </summary>
        public int MaxSelectCount { get; set; } = 1;
        public int? MaxElementSelectCount { get; set; }
        public bool Active { get; set; }
    }
}
