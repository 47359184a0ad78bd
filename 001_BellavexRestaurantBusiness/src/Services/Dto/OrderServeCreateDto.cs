/*
 * Carries the fields for creating a serve order: an employee, a note, an optional delivery date,
 * chair count, customer and table, plus source and end-of-day ids. MoveOrderProductDto inherits
 * all of these fields.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class OrderServeCreateDto
    {
        public int EmployeeId { get; set; }
        public string Note { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int? ChairCount { get; set; }
        public int? CustomerId { get; set; }
        public int? TableId { get; set; }
        public int OrderSourceId { get; set; }
        public int EndOfDayId { get; set; }
    }
}
