/*
 * Fields for creating a courier user; Pin is numeric, so it cannot keep leading zeros.
 */
namespace Bellavex.Restaurant.Business.Services.Courier.Dto {
    public class CourierCreateDto {
        public string Name { get; set; }
        public string LastName { get; set; }
        public string UserName { get; set; }
        public int Pin { get; set; }
        public bool Active { get; set; }
    }
}
