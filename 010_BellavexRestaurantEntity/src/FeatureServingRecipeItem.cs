/*
 * One line of a feature serving recipe: a material and its quantity, with timestamps and a Deleted
 * flag.
 */
using System;

namespace Bellavex.Restaurant.Entity
{
    public class FeatureServingRecipeItem : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        public int FeatureServingRecipeId { get; set; }
        public int MaterialId { get; set; }
        /// <summary>
        /// A decimal, so fractional amounts can be stored; the unit is not recorded on this row.
        /// </summary>
        public decimal Quantity { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public bool Deleted { get; set; }
        public FeatureServingRecipe FeatureServingRecipe { get; set; }
        public Material Material { get; set; }
    }
}
