/*
 * Holds a single nullable Deleted flag, so null, true and false stay distinct.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class FeatureServingRecipeItemPatchDto {
        public bool? Deleted { get; set; }
    }
}
