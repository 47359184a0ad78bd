/*
 * One language's translated product name and info, keyed by Id and tied to a LanguageDto.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{

    public class ProductTranslateDto
    {
        public int Id { get; set; }
        public string NameTranslate { get; set; }
        public string InfoTranslate { get; set; }
        public LanguageDto Language { get; set; }
    }
}
