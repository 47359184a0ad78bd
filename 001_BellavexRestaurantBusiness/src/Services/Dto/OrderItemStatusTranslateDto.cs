/*
 * Holds one translated order item status text with its id and language.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class OrderItemStatusTranslateDto
    {
        public int Id { get; set; }
        public string Translate { get; set; }

        public LanguageDto Language { get; set; }
    }
}
