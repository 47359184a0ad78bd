/*
 * A compact product record implementing IEntityWithIntKey, with one ServingCaseDto held in
 * Servings and menu groups as plain int ids.
 */
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Dto
{
    

    public class ProductCaseDto :  IEntityWithIntKey
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ErpIntegrationKey { get; set; }
        public int DisplayOrder { get; set; }
        public bool Favorite { get; set; }

        public ServingCaseDto Servings { get; set; }


        public List<int> MenuGroups { get; set; }
        public int StockMeasureUnitId { get; set; }
        public bool? TrackStock { get; set; }

    }
}
