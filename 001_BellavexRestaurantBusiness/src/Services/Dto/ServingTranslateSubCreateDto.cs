/*
 * Same fields as ServingTranslateCreateDto: a name translation and a language id.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class ServingTranslateSubCreateDto
    {
        public string NameTranslate { get; set; }

        public int LanguageId { get; set; }

    }
}
