/*
 * Seeds a single country record, Türkiye, with Id 1.
 */
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Seed.Source
{
    internal class CountryDataSet
    {
        public List<Country> DataSet { get; set; } = new()
        {
            new Country(){ Id = 1, Name = "Türkiye"},
        };
    }
}
