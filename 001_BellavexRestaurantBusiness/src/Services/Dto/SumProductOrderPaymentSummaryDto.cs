/*
 * One report row: the count and summed price of one product within one order product status.
 */
namespace Bellavex.Restaurant.Business.Services.Dto {
    public class SumProductOrderPaymentSummaryDto {
        public int OrderProductStatusId { get; set; }
        public string OrderProductStatusName { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public int ProductCount { get; set; }
        public decimal TotalPrice { get; set; }
    }
}
