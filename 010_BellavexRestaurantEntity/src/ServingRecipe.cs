using System;
using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// Recipe of a serving: the materials it consumes; soft deleted through Deleted.
    /// </summary>
    public class ServingRecipe : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int ServingId { get; set; }
        public int OrganizationId { get; set; }
        public bool Deleted { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public Serving Serving { get; set; }
        public List<ServingRecipeItem> ServingRecipeItems { get; set; }
    }
}
