/*
 * Patch body for a recipe item whose only field is a nullable Deleted flag.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class ServingRecipeItemPatchDto
    {
        public bool? Deleted { get; set; }
    }
}
