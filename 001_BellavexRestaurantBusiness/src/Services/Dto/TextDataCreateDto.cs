/*
 * New text entry given as a key and value, with an optional language id.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class TextDataCreateDto
    {
        public string Key { get; set; }

        public string Value { get; set; }

        public int? LanguageId { get; set; }
    }
}
