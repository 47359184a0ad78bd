/*
 * One serving type name translation to create, keyed by language id.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class ServingTypeTranslateCreateDto
    {
        public int LanguageId { get; set; }

        public string NameTranslate { get; set; }

    }
}
