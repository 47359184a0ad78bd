/*
 * Recipe line update input that repeats the recipe id, material id and quantity.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class FeatureServingRecipeItemUpdateDto {
        public int FeatureServingRecipeId { get; set; }
        public int MaterialId { get; set; }
        public decimal Quantity { get; set; }

    }
}
