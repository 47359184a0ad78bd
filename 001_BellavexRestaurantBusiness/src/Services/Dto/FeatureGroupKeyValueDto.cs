/*
 * Short summary of a feature group: its id, name, display order, translations and a nullable
 * SystemDefinedDefault flag.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    using System.Collections.Generic;
    public class FeatureGroupKeyValueDto {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool? SystemDefinedDefault { get; set; }
        public int DisplayOrder { get; set; }
        public List<FeatureGroupTranslateDto> Translates { get; set; }
    }
}
