/*
 * Bundles several payments for one order and one employee, alongside an array of order product
 * ids.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{ 
    public class PaymentListCreateDto 
    {
        public List<PaymentCreateDto> Payments { get; set; }
        public int EmployeeId { get; set; }
        public int OrderId { get; set; }

        public int[] OrderProductIds { get; set; }
    }
}
