/*
 * Carries a key/value setting tied to one application id, plus an Indelible flag.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class ApplicationConfigCreateDto {
        public string Key { get; set; }
        public string Value { get; set; }
        public int ApplicationId { get; set; }
        public bool Indelible { get; set; }
    }
}
