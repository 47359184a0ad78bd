/*
 * Measure unit update input: its name, ERP key and a language id.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class MeasureUnitUpdateDto {
        public string Name { get; set; }
        public string ErpIntegrationKey { get; set; }
        public int LanguageId { get; set; }
    }
}
