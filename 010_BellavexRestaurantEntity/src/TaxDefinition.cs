/*
 * Stores a named tax definition with its products, an optional organization, system-defined fields
 * and a soft-delete flag.
 */
using System;
using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity
{
    public class TaxDefinition : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// This is an int, so only whole-number tax values can be stored.
        /// </summary>
        public int Tax { get; set; }
        public bool SystemDefined { get; set; }
        public int? SystemDefinedKey { get; set; }
        public int? OrganizationId { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public bool Deleted { get; set; }
        public List<Product> Products { get; set; }
        public Organization Organization { get; set; }
    }
}
