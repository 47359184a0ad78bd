using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Seed.Source
{
    /// <summary>
    /// The system language: Turkish has Id 1, which the API config and measure units refer to.
    /// </summary>
    public class LanguageDataSet
    {
        public List<Language> DataSet { get; set; } = new()
        {
            new Language { Id = 1, Name = "Turkish", NativeName = "Türkçe", Code = "tr", Deleted = false },
        };
    }
}
