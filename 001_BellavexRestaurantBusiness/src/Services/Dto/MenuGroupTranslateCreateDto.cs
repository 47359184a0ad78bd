/*
 * Carries one translated name together with the id of its language.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class MenuGroupTranslateCreateDto
    {
        public int LanguageId { get; set; }
        public string NameTranslate { get; set; }
    }
}
