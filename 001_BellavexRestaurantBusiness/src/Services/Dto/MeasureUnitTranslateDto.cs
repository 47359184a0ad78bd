/*
 * One translated name with its id and full language object.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class MeasureUnitTranslateDto {
        public int Id { get; set; }
        public string NameTranslate { get; set; }
        public LanguageDto Language { get; set; }
    }
}
