/*
 * Read view of a recipe line: its measure unit and material summaries, its decimal quantity and
 * its dates.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class FeatureServingRecipeItemDto {
        public int Id { get; set; }
        public MeasureUnitKeyValueDto MeasureUnit { get; set; }
        public MaterialKeyValueDto Material { get; set; }
        public decimal Quantity { get; set; }
        public System.DateTime CreateDate { get; set; }
        public System.DateTime UpdateDate { get; set; }
    }
}
