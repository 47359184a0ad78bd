/*
 * Holds a set of order ids with one employee, a note, and optional chair count, customer and table
 * values.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class CombiningServeOrderDto
    {
        public int[] OrderIds { get; set; }
        public int EmployeeId { get; set; }
        public string Note { get; set; }
        public int? ChairCount { get; set; }
        public int? CustomerId { get; set; }
        public int? TableId { get; set; }
    }
}
