/*
 * Read view of a recipe for one feature: its name, dates and item list. It has no serving id
 * field.
 */
using System.Collections.Generic;
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class FeatureServingRecipeDto {
        public int Id { get; set; }
        public string Name { get; set; }
        public int FeatureId { get; set; }
        public List<FeatureServingRecipeItemDto> FeatureServingRecipeItems { get; set; }
        public System.DateTime CreateDate { get; set; }
        public System.DateTime UpdateDate { get; set; }
    }
}
