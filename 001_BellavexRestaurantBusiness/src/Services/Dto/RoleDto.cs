/*
 * Carries a role's id, name, multiple-organization flag and its per-language translations.
 */
using System.Collections.Generic;

namespace Bellavex.Restaurant.Business.Services.Dto;

public class RoleDto
{
    public int Id { get; set; }
    public string Name { get; set; }
    public bool MultipleOrganization { get; set; }
    public List<RoleTranslateDto> RoleTranslate { get; set; }
}
