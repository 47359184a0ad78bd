/*
 * Minimal id and name pair for a measure unit.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class MeasureUnitCaseDto {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
