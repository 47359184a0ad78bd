using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// Currency in which prices are kept; Code (e.g. TRY) is what orders and payments carry.
    /// </summary>
    public class CurrencyUnit : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Number { get; set; }
        public string UnitName { get; set; }
        public string Code { get; set; }
        public string UnitSymbol { get; set; }
        public bool Deleted { get; set; }
        public List<Organization> Organizations { get; set; }
    }
}
