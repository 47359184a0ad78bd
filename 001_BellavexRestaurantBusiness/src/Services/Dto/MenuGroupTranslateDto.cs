/*
 * Holds a menu group name translation with its own id and its language object.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class MenuGroupTranslateDto
    {
        public int Id { get; set; }
        public string NameTranslate { get; set; }

        public LanguageDto Language { get; set; }
    }
}
