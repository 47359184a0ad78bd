/*
 * One translated table status text tied to its LanguageDto.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class TableStatusTranslateDto
    {
        public int Id { get; set; }

        public string Translate { get; set; }

        public LanguageDto Language { get; set; }
    }
}
