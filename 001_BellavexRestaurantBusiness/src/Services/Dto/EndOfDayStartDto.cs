/*
 * Holds a single free-text note string for the start step.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class EndOfDayStartDto {
        public string StartDateNote { get; set; }
    }
}
