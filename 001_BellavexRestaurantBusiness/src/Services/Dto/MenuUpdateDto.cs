/*
 * Carries menu edits: a name with its language id, an optional active flag, a default flag and
 * menu group ids.
 */
namespace Bellavex.Restaurant.Business.Services.Dto;

public class MenuUpdateDto
{
    public string Name { get; set; }
    public int LanguageId { get; set; }
    public bool? Active { get; set; }
    public bool Default { get; set; }
    public int[] MenuGroupIds { get; set; }
}
