/*
 * Carries one translated menu name with the id of its language.
 */
namespace Bellavex.Restaurant.Business.Services.Dto;

public class MenuTranslateCreateDto
{
    public int LanguageId { get; set; }
    public string NameTranslate { get; set; }
}
