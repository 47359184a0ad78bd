/*
 * Creates a named recipe for one serving together with all of its material items in one request.
 */
using System.Collections.Generic;

namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class ServingRecipeCreateDto
    {
        public string Name { get; set; }

        public int ServingId { get; set; }

        public List<ServingRecipeItemSubCreateDto> Items { get; set; }
    }
}
