using System;
using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// Recipe of a feature on a serving: the materials it consumes; soft deleted through Deleted.
    /// </summary>
    public class FeatureServingRecipe : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int FeatureId { get; set; }
        public int ServingId { get; set; }
        public int OrganizationId { get; set; }
        public bool Deleted { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public Serving Serving { get; set; }
        public List<FeatureServingRecipeItem> FeatureServingRecipeItems { get; set; }
    }
}
