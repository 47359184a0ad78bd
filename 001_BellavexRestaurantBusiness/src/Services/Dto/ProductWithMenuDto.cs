/*
 * Product read view combined with its menu groups, carrying language, tax definition, translations
 * and timestamps.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    

    public class ProductWithMenuDto
    {
        public int Id { get; set; }
        public string Name { get; set; }

        public string ErpIntegrationKey { get; set; }

        public LanguageDto Language { get; set; }
        public TaxDefinitionDto TaxDefinition { get; set; }
        public List<ProductTranslateDto> Translates { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public int DisplayOrder { get; set; }
        public string Info { get; set; }
        public bool Active { get; set; }
        public bool Favorite { get; set; }
     
        
        
        /// <summary>
        /// A float, while money amounts elsewhere in these types are decimal. It sits beside the
        /// nested TaxDefinition.
        /// </summary>
        public float Tax { get; set; }      
        /// <summary>
        /// Menu groups come as key-value pairs, not as the int ids that ProductCaseDto uses.
        /// </summary>
        public List<MenuGroupKeyValueDto> MenuGroups { get; set; }
        public int StockMeasureUnitId { get; set; }
        public bool? TrackStock { get; set; }


    }
}
