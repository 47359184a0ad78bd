/*
 * One configuration entry of an application, holding a key and a text value, with the Shared,
 * Indelible and ApplicationSpesific flags and its dates.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class ApplicationConfigDto {
        public int Id { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public bool Shared { get; set; }
        public bool Indelible { get; set; }
        public int ApplicationId { get; set; }
        public bool ApplicationSpesific { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
    }
}
