/*
 * Minimal id and name pair for an application.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class ApplicationDto {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
