/*
 * Full read view of a feature: its price, state, dates and display order. It also carries its
 * translations, language, record scope and currency unit, and it lists linked feature groups as
 * key-value summaries.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    using System.Collections.Generic;
    using Bellavex.Restaurant.Business.Common.Dto;
    public class FeatureDetailDto {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Not nullable here, unlike the nullable price on the create and update inputs, so it
        /// holds 0 when never set.
        /// </summary>
        public decimal AdditionalPrice { get; set; }
        public bool Active { get; set; }
        public System.DateTime CreateDate { get; set; }
        public System.DateTime UpdateDate { get; set; }
        public int DisplayOrder { get; set; }
        public List<FeatureTranslateDto> Translates { get; set; }
        public LanguageDto Language { get; set; }
        public RecordScopeDto RecordScope { get; set; }
        public CurrencyUnitDto CurrencyUnit { get; set; }
        public List<FeatureGroupKeyValueDto> FeatureGroups { get; set; }
    }
}
