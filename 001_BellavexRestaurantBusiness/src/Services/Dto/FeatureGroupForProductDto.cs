/*
 * Feature group shaped for display with a product: its selection mode, maximum count and display
 * order. It also carries its translations and member features in their product-specific form.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    using System.Collections.Generic;
    public class FeatureGroupForProductDto {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool MultipleSelect { get; set; }
        public int DisplayOrder { get; set; }
        public int MaxSelectCount { get; set; }
        public List<FeatureGroupTranslateDto> Translates { get; set; }
        public List<FeatureForProductDto> Features { get; set; }
    }
}
