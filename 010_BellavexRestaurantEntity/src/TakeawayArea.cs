/*
 * Stores a takeaway delivery area with a minimum price, an optional organization, its addresses
 * and a soft-delete flag.
 */
using System;
using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity
{
    public class TakeawayArea : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public decimal MinimumPrice { get; set; }
        public int? OrganizationId { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public bool Deleted { get; set; }
        public Organization Organization { get; set; }
        public List<Address> Addresses { get; set; }
    }
}
