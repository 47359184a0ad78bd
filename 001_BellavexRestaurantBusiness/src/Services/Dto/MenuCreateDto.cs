/*
 * Carries a new menu's name, an optional active flag, a default flag and menu group ids.
 */
namespace Bellavex.Restaurant.Business.Services.Dto;

public class MenuCreateDto
{
    public string Name { get; set; }
    public bool? Active { get; set; }
    public bool Default { get; set; }
    public int[] MenuGroupIds { get; set; }
}
