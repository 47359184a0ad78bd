/*
 * Totals per report group and order status: a product count and total price, plus free and
 * cancelled product figures. The free and cancelled values are nullable and may be absent, while
 * the main count and price are not.
 */
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services.Dto;

public class SumReportGroupOrderPaymentSummaryDto
{
    public int OrderStatusId { get; set; }

    public string OrderStatusName { get; set; }

    public string ReportGroupName { get; set; }

    public int ReportGroupId { get; set; }

    public int TotalProductCount { get; set; }

    public decimal TotalPrice { get; set; }

    public int? FreeProductCount { get; set; }
    public decimal? FreeProductTotalPrice { get; set; }

    public int? CancelledProductCount { get; set; }
    public decimal? CancelledProductTotalPrice { get; set; }
}
