/*
 * Product view with report group, tax definition, servings and translations, plus display order,
 * favorite and stock measure unit. It matches ProductDetailDto without timestamps, language,
 * active state, feature groups or menu groups.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    

    public class ProductPurchaseDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Favorite { get; set; }
        public int DisplayOrder { get; set; }
        public string ErpIntegrationKey { get; set; }
        public ReportGroupDto ReportGroup { get; set; }

        public List<ServingForProductDto> Servings { get; set; }
        public List<ProductTranslateDto> Translates { get; set; }
        public string Info { get; set; }

        public TaxDefinitionDto TaxDefinition { get; set; }
        public int StockMeasureUnitId { get; set; }
        public bool? TrackStock { get; set; }

    }
}
