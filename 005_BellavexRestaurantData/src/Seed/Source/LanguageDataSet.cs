using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Seed.Source
{
    /// <summary>
    /// No languages are seeded; DataSet stays null, although measure units refer to LanguageId 1.
    /// </summary>
    public class LanguageDataSet
    {
        public List<Language> DataSet { get; set; }
    }
}
