/*
 * Holds one translated order type text with its id and language.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class OrderTypeTranslateDto
    {
        public int Id { get; set; }
        public string Translate { get; set; }

        public LanguageDto Language { get; set; }
    }
}
