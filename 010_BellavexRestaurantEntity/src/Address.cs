/*
 * Models a stored address: name, country and province, district, free-text address, optional
 * coordinates, two phone numbers, timestamps and a Deleted flag. It links to many users through
 * UserAddress rows, to a list of organizations, and optionally to one takeaway area.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Bellavex.Restaurant.Entity
{
    public class Address : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int CountryId { get; set; }
        public int ProvinceId { get; set; }
        public int MainId { get; set; }
        public int RecordScopeId { get; set; }
        /// <summary>
        /// Nullable, so an address can exist without belonging to any takeaway area.
        /// </summary>
        public int? TakeawayAreaId { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public bool Deleted { get; set; }
        public string District { get; set; }
        public string GeneralAddress { get; set; }
        /// <summary>
        /// Both coordinates are nullable, so an address can be saved without a location.
        /// </summary>
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public Country Country { get; set; }
        public Province Province { get; set; }
        public TakeawayArea TakeawayArea { get; set; }
        public List<UserAddress> Users { get; set; }
        public List<Organization> Organizations { get; set; }

        /// <summary>
        /// Excluded from database mapping, so a value set here lives only on the in-memory object
        /// and is not read back when the address is loaded.
        /// </summary>
        [NotMapped]
        public int OrganizationId { get; set; }
        public string PhoneNumber { get; set; }
        public string AltPhoneNumber { get; set; }
    }
}
