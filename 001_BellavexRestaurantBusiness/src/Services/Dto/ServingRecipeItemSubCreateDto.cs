/*
 * Recipe item nested in ServingRecipeCreateDto.Items, so it carries no recipe id.
 */
using System.Text.Json.Serialization;

namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class ServingRecipeItemSubCreateDto
    {
        public int MaterialId { get; set; }

        public decimal Quantity { get; set; }


    }
}
