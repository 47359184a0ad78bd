/*
 * Groups features for products, holding selection settings, display order, Active and Deleted
 * flags and a language. Features join through FeatureGroupFeature and products through
 * ProductFeatureGroup.
 */
using System;
using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity
{
    public class FeatureGroup : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int LanguageId { get; set; }
        public int RecordScopeId { get; set; }
        /// <summary>
        /// All three selection settings are nullable, so a group can leave any of them unset;
        /// nothing in this class keeps the counts consistent with MultipleSelect.
        /// </summary>
        public bool? MultipleSelect { get; set; }
        public int? MaxSelectCount { get; set; }
        public int? MaxElementSelectCount { get; set; }
        public bool Active { get; set; }
        public int? MainId { get; set; }
        public bool? SystemDefinedDefault { get; set; }
        public int DisplayOrder { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public int? OriginId { get; set; }
        public bool Clone { get; set; }
        public bool Deleted { get; set; }
        public Language Language { get; set; }
        public List<FeatureGroupFeature> Features { get; set; }
        public List<ProductFeatureGroup> Products { get; set; }
        public int OrganizationId { get; set; }
        public Organization Organization { get; set; }
    }
}
