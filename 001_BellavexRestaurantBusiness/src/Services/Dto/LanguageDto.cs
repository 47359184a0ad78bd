/*
 * A language by id and code, with its name and its native name.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class LanguageDto {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string NativeName { get; set; }
    }
}
