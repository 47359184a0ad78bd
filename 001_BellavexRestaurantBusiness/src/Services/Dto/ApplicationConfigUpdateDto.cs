/*
 * Carries only a key and value, with no application id or flag.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class ApplicationConfigUpdateDto {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
