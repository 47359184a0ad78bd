/*
 * Full read view of a feature group: its flags, selection limits, display order and dates. It also
 * carries its record scope, translations, language and member features. Here MultipleSelect and
 * both counts are plain values, not the nullable forms used on input.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    using System.Collections.Generic;
    using Bellavex.Restaurant.Business.Common.Dto;

    public class FeatureGroupDetailDto {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Active { get; set; }
        public bool MultipleSelect { get; set; }
        public int MaxSelectCount { get; set; }
        public int MaxElementSelectCount { get; set; }
        /// <summary>
        /// Stays nullable, so null is kept distinct from false.
        /// </summary>
        public bool? SystemDefinedDefault { get; set; }
        public int DisplayOrder { get; set; }
        public System.DateTime CreateDate { get; set; }
        public System.DateTime UpdateDate { get; set; }
        public RecordScopeDto RecordScope { get; set; }
        public List<FeatureGroupTranslateDto> Translates { get; set; }
        public LanguageDto Language { get; set; }
        public List<FeatureDto> Features { get; set; }
    }
}
