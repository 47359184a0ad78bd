/*
 * Adds one material with a decimal quantity to an existing recipe, identified by id.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class ServingRecipeItemCreateDto
    {
        public int ServingRecipeId { get; set; }

        public int MaterialId { get; set; }

        public decimal Quantity { get; set; }
    }
}
