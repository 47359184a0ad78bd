/*
 * Recipe input naming a feature and a serving, with a nested list of material and quantity lines.
 */
using System.Collections.Generic;
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class FeatureServingRecipeCreateDto {
        public string Name { get; set; }
        public int FeatureId { get; set; }
        public int ServingId { get; set; }
        public List<FeatureServingRecipeItemSubCreateDto> Items { get; set; }
    }
}
