/*
 * Holds a single free-text note string for the end step.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class EndOfDayEndDto {
        public string EndDateNote { get; set; }
    }
}
