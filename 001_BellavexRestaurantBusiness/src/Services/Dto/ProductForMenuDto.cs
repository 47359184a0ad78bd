/*
 * A slim product view for menus carrying name, info, ERP key, translations, active state, tax
 * definition and stock flag.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    

    public class ProductForMenuDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Info { get; set; }

        public string ErpIntegrationKey { get; set; }



        public List<ProductTranslateDto> Translates { get; set; }
        public bool Active { get; set; }
        public TaxDefinitionDto TaxDefinition { get; set; }
        public bool? TrackStock { get; set; }


    }
}
