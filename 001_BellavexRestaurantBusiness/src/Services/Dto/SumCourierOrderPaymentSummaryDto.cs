/*
 * Two summary rows that each pair a person and an order status with decimal totals for subtotal,
 * discount, tax, shipping, rounding, total and paid amounts. The courier row identifies a courier.
 * The employee row identifies an employee and adds a chair count and nullable counts and prices
 * for free and cancelled products.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{

    public class SumCourierOrderPaymentSummaryDto
    {
        public string CourierName { get; set; }
        public string CourierLastName { get; set; }
        public int CourierId { get; set; }
        public int OrderStatusId { get; set; }

        public string OrderStatusName { get; set; }
        public decimal SubTotalPrice { get; set; }
        public decimal SubDiscountPrice { get; set; }
        public decimal TotalTaxAmount { get; set; }

        public decimal ShippingPrice { get; set; }
        public decimal TotalRound { get; set; }
        public decimal TotalPrice { get; set; }
        public decimal TotalPaidPrice { get; set; }

    }

        public class SumEmployeeOrderPaymentSummaryDto
    {
        public string EmployeeName { get; set; }
        public string EmployeeLastName { get; set; }
        public int EmployeeId { get; set; }
        public int OrderStatusId { get; set; }
        public string OrderStatusName { get; set; }
        public decimal SubTotalPrice { get; set; }
        public decimal SubDiscountPrice { get; set; }
        public decimal TotalTaxAmount { get; set; }

        public decimal ShippingPrice { get; set; }
        public decimal TotalRound { get; set; }
        public decimal TotalPrice { get; set; }
        public decimal TotalPaidPrice { get; set; }
        public int TotalChairCount { get; set; }
        /// <summary>
        /// Nullable, so a missing free or cancelled figure stays null rather than 0, while
        /// TotalChairCount above is a plain int.
        /// </summary>
        public int? FreeProductCount { get; set; }
        public decimal? FreeProductTotalPrice { get; set; }
        public int? CancelledProductCount { get; set; }
        public decimal? CancelledProductTotalPrice { get; set; }

    }

}
