/*
 * Single recipe line input: the recipe id, the material id and a decimal quantity.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class FeatureServingRecipeItemCreateDto {
        public int FeatureServingRecipeId { get; set; }
        public int MaterialId { get; set; }
        public decimal Quantity { get; set; }
    }
}
