/*
 * Holds one translated order source text with its id and language.
 */
namespace Bellavex.Restaurant.Business.Services.Dto;

public class OrderSourceTranslateDto
{
    public int Id { get; set; }
    public string Translate { get; set; }

    public LanguageDto Language { get; set; }
}
