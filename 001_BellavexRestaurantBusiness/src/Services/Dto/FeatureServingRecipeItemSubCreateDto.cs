/*
 * Material and quantity line nested inside a recipe create input.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class FeatureServingRecipeItemSubCreateDto {
        public int MaterialId { get; set; }
        public decimal Quantity { get; set; }
    }
}
