/*
 * Stores one serving of a product: its value, price, currency, barcode, type and display order. It
 * also holds scope, clone and soft-delete fields and links to its recipes and to the order
 * products that use it.
 */
using System;
using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity
{
    public class Serving : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        public decimal Value { get; set; }
        /// <summary>
        /// Nothing here limits how many servings of one product have Default set to true.
        /// </summary>
        public bool Default { get; set; }
        public int RecordScopeId { get; set; }
        public string Barcode { get; set; }
        public int ServingTypeId { get; set; }
        public decimal Price { get; set; }
        public int DisplayOrder { get; set; }
        public int CurrencyUnitId { get; set; }
        public bool Active { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        /// <summary>
        /// MainId, Clone and OriginId are plain values. Nothing in this type links them to another
        /// Serving.
        /// </summary>
        public int? MainId { get; set; }
        public bool Clone { get; set; }
        public int? OriginId { get; set; }
        public bool Deleted { get; set; }
        public bool SystemDefined { get; set; }
        public ServingType ServingType { get; set; }
        public int OrganizationId { get; set; }
        public Organization Organization { get; set; }
        public CurrencyUnit CurrencyUnit { get; set; }
        public int ProductId { get; set; }
        public Product Product { get; set; }
        public List<FeatureServingRecipe> FeatureServingRecipes { get; set; }
        public List<ServingRecipe> ServingRecipes { get; set; }
        /// <summary>
        /// Order products that reference this serving.
        /// </summary>
        public List<OrderProduct> Orders { get; set; }
    }
}
