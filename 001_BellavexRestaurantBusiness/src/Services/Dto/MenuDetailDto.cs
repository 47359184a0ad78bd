/*
 * A menu together with the menu groups it contains.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class MenuDetailDto : MenuDto {
        public List<MenuGroupForMenuDto> MenuGroups { get; set; }
    }
}
