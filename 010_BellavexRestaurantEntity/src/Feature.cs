/*
 * Models a product feature with a name, optional additional price in a currency unit, language,
 * display order, and Active and Deleted flags. It joins feature groups through FeatureGroupFeature
 * rows and links to serving recipes; MainId, OriginId and Clone are kept on the record too.
 */
using System;
using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity
{
    public class Feature : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Nullable, so a feature can carry no extra price at all, distinct from a price of zero.
        /// </summary>
        public decimal? AdditionalPrice { get; set; }
        public int LanguageId { get; set; }
        public int RecordScopeId { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public int CurrencyUnitId { get; set; }
        public int? MainId { get; set; }
        public bool Active { get; set; }
        public int DisplayOrder { get; set; }
        public int? OriginId { get; set; }
        public bool Clone { get; set; }
        public bool Deleted { get; set; }
        public Language Language { get; set; }
        public List<FeatureGroupFeature> FeatureGroups { get; set; }
        public List<FeatureServingRecipe> FeatureServingRecipes { get; set; }
        public CurrencyUnit CurrencyUnit { get; set; }
        public int OrganizationId { get; set; }
        public Organization Organization { get; set; }
    }
}
