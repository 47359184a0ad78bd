using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// Province of a country, referenced by addresses.
    /// </summary>
    public class Province : IEntityWithIntKey
    {
        public int Id { get; set; }
        public int CountryId { get; set; }
        public string Name { get; set; }
        public Country Country { get; set; }
        public List<Address> Addresses { get; set; }
    }
}
