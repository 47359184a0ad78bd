/*
 * One translated name paired with a language id.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class MeasureUnitTranslateCreateDto {
        public int LanguageId { get; set; }
        public string NameTranslate { get; set; }
    }
}
