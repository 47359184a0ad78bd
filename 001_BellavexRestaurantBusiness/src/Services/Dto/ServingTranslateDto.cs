/*
 * Stored serving name translation with its id and full LanguageDto.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class ServingTranslateDto
    {
        public int Id { get; set; }

        public string NameTranslate { get; set; }

        public LanguageDto Language { get; set; }
    }
}
