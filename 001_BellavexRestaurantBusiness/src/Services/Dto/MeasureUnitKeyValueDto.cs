/*
 * Measure unit summary with id, name and its translation list.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    using System.Collections.Generic;
    public class MeasureUnitKeyValueDto {
        public int Id { get; set; }
        public string Name { get; set; }
        public List<MeasureUnitTranslateDto> Translates { get; set; }
    }
}
