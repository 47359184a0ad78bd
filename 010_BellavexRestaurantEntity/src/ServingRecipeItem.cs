/*
 * Holds one material line of a serving recipe, with a decimal quantity, timestamps and a
 * soft-delete flag.
 */
using System;

namespace Bellavex.Restaurant.Entity
{
    public class ServingRecipeItem : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        public int ServingRecipeId { get; set; }
        public int MaterialId { get; set; }
        public decimal Quantity { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public bool Deleted { get; set; }
        public Material Material { get; set; }
        public ServingRecipe ServingRecipe { get; set; }
    }
}
