/*
 * A group of product features with display order, language and selection limits (MaxSelectCount,
 * MaxElementSelectCount, MultipleSelect); SystemDefinedDefault may be null.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class FeatureGroupDto {
        public int Id { get; set; }
        public string Name { get; set; }
        public int DisplayOrder { get; set; }
        public bool Active { get; set; }
        public LanguageDto Language { get; set; }
        public int MaxSelectCount { get; set; }
        public int MaxElementSelectCount { get; set; }
        public bool MultipleSelect { get; set; }
        public bool? SystemDefinedDefault { get; set; }
    }
}
