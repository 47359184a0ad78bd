/*
 * Returns a recipe with its items, each giving material, measure unit and quantity, plus the
 * recipe's create and update times.
 */
using System;
using System.Collections.Generic;

namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class ServingRecipeDto
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public List<ServingRecipeItemDto> ServingRecipeItems { get; set; }

        public DateTime CreateDate { get; set; }

        public DateTime UpdateDate { get; set; }
    }
}
