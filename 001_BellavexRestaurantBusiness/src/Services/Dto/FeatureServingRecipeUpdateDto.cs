/*
 * Carries only a recipe name, with no id field.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class FeatureServingRecipeUpdateDto {
        public string Name { get; set; }
    }
}
