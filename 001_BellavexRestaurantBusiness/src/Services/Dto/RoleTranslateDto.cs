/*
 * Pairs one translated role name with the LanguageDto it belongs to.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class RoleTranslateDto
    {
        public string Translate { get; set; }
        public LanguageDto Language { get; set; }
    }
}
