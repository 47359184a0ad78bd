/*
 * Holds a menu's id and name, plus its list of name translations.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class MenuKeyValueDto
    {
        public int Id { get; set; }
        public string Name { get; set; }

        public List<MenuTranslateDto> Translates { get; set; }
    }
}
