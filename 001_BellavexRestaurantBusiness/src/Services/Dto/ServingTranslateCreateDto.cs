/*
 * One serving name translation to create, keyed by language id.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class ServingTranslateCreateDto
    {
        public int LanguageId { get; set; }

        public string NameTranslate { get; set; }
    }
}
