/*
 * Update body for a recipe that carries only its new name.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class ServingRecipeUpdateDto
    {
        public string Name { get; set; }
    }
}
