/*
 * Feature group shaped for purchase use, with its active and selection settings, member features
 * and translations.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    using System.Collections.Generic;
    public class FeatureGroupPurchaseDto {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Active { get; set; }
        public bool MultipleSelect { get; set; }
        public int MaxSelectCount { get; set; }
        public List<FeatureDto> Features { get; set; }
        public List<FeatureGroupTranslateDto> Translates { get; set; }
    }
}
