/*
 * Full read view of one product, nesting language, tax definition and report group objects along
 * with feature groups, servings, translations and menu groups.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    

    public class ProductDetailDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public LanguageDto Language { get; set; }    
        public TaxDefinitionDto TaxDefinition { get; set; }    
        public ReportGroupDto ReportGroup { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public int DisplayOrder { get; set; }
        public string ErpIntegrationKey { get; set; }
        public bool Favorite { get; set; }
        public string Info { get; set; }
        public bool Active { get; set; }
        public int StockMeasureUnitId { get; set; }
        public bool? TrackStock { get; set; }


        /// <summary>
        /// These four lists start empty, so a new instance can be enumerated without null checks
        /// until a setter replaces one with null.
        /// </summary>
        public List<FeatureGroupForProductDto> FeatureGroups { get; set; } = new List<FeatureGroupForProductDto>();
        public List<ServingForProductDto> Servings { get; set; } = new List<ServingForProductDto>();
        public List<ProductTranslateDto> Translates { get; set; } = new List<ProductTranslateDto>();
        public List<MenuGroupKeyValueDto> MenuGroups { get; set; } = new List<MenuGroupKeyValueDto>();

 
    }
}
