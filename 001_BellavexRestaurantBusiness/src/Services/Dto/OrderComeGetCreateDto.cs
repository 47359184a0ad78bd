/*
 * Input for creating an order: employee, order source and business day ids, a note, an optional
 * delivery date and an optional customer.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class OrderComeGetCreateDto {
        public int EmployeeId { get; set; }
        public string Note { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int? CustomerId { get; set; }
        public int OrderSourceId { get; set; }
        public int EndOfDayId { get; set; }
    }
}
