/*
 * Has the same setting fields as ApplicationConfigCreateDto, plus an array of organization ids.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class OrganizationApplicationConfigCreateDto {
        public string Key { get; set; }
        public string Value { get; set; }
        public int ApplicationId { get; set; }
        public bool Indelible { get; set; }
        public int[] OrganizationIds { get; set; }
    }
}
