/*
 * Changes a recipe item's material and quantity; it holds no item id.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class ServingRecipeItemUpdateDto
    {
        public int MaterialId { get; set; }

        public decimal Quantity { get; set; }
    }
}
