/*
 * A measure unit with its ERP integration key, the SystemDefined flag, its language and its dates.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class MeasureUnitDetailDto {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ErpIntegrationKey { get; set; }
        public bool SystemDefined { get; set; }
        public LanguageDto Language { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
    }
}
