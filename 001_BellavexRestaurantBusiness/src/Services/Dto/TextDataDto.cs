/*
 * Stored text entry with key, value, nullable SystemDefinedKey, language id and name, and a
 * Deleted flag; LanguageId is non-nullable here, unlike in TextDataCreateDto.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class TextDataDto
    {
        public int Id { get; set; }

        public string Key { get; set; }

        public string Value { get; set; }

        public int? SystemDefinedKey { get; set; }

        public int LanguageId { get; set; }

        public string LanguageName { get; set; }

        public bool Deleted { get; set; }
    }
}
