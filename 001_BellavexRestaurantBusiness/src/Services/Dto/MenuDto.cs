/*
 * A menu with name, language and dates, plus flags for whether it is active and whether it is the
 * default.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class MenuDto {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Active { get; set; }
        public bool Default { get; set; }
        public LanguageDto Language { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
    }
}
