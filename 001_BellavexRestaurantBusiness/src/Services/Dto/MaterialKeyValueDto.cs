/*
 * Short summary of a material: its id, name and ERP key.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class MaterialKeyValueDto {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ErpIntegrationKey { get; set; }
    }
}
