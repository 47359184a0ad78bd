/*
 * List-level read view of a product with its tax definition and translations, plus RecordScope, a
 * Clone flag and an Origin reference given as a ProductKeyValueDto.
 */
using Bellavex.Restaurant.Business.Common.Dto;

namespace Bellavex.Restaurant.Business.Services.Dto
{
    

    public class ProductDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public string ErpIntegrationKey { get; set; }
        public bool Favorite { get; set; }
        public int DisplayOrder { get; set; }
        public string Info { get; set; }
        public bool Active { get; set; }

        public bool Clone { get; set; }
        public RecordScopeDto RecordScope { get; set; }

        /// <summary>
        /// Holds only the id, name, display order and stock flag of the referenced product.
        /// </summary>
        public ProductKeyValueDto Origin { get; set; }

        public TaxDefinitionDto TaxDefinition { get; set; }
        public List<ProductTranslateDto> Translates { get; set; }
        public int StockMeasureUnitId { get; set; }
        public bool? TrackStock { get; set; }


    }
}
