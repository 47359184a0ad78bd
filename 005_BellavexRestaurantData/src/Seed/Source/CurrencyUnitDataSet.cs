using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Seed.Source
{
    /// <summary>
    /// The system currency: Turkish lira has Id 1, which the API config refers to.
    /// </summary>
    internal class CurrencyUnitDataSet
    {
        public List<CurrencyUnit> DataSet { get; set; } = new()
        {
            new CurrencyUnit { Id = 1, Name = "Türk Lirası", Number = 949, UnitName = "Kuruş", Code = "TRY", UnitSymbol = "₺", Deleted = false },
        };
    }
}
