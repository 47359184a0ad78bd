using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Seed.Source
{
    /// <summary>
    /// No currency units are seeded; DataSet stays null until a caller sets it.
    /// </summary>
    internal class CurrencyUnitDataSet
    {
        public List<CurrencyUnit> DataSet { get; set; }
    }
}
