/*
 * Stored serving type name translation with its id and LanguageDto.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class ServingTypeTranslateDto
    {
        public int Id { get; set; }

        public string NameTranslate { get; set; }

        public LanguageDto Language { get; set; }

    }
}
