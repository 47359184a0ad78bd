/*
 * Holds a menu group's id, name, sub-group flag and language object.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class SubMenuGroupDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool SubMenuGroup { get; set; }
        public LanguageDto Language { get; set; }
    }
}
