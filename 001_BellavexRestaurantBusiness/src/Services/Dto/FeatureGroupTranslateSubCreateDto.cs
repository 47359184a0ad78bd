/*
 * One translated name paired with a language id, for nested create input.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class FeatureGroupTranslateSubCreateDto {
        public string NameTranslate { get; set; }
        public int LanguageId { get; set; }
    }
}
