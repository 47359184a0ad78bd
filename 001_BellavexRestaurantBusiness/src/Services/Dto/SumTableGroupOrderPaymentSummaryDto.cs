/*
 * Order payment totals per table group and order status, with the same price components as
 * SumOrderPaymentSummaryDto but as non-nullable decimals, plus a chair count and free and
 * cancelled product figures. It has no order count and no end-of-day id.
 */
namespace Bellavex.Restaurant.Business.Services.Dto;

public class SumTableGroupOrderPaymentSummaryDto
{
    public string TableGroupName { get; set; }

    public int TableGroupId { get; set; }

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
    /// Only these free and cancelled fields are nullable in this type.
    /// </summary>
    public int? FreeProductCount { get; set; }
    public decimal? FreeProductTotalPrice { get; set; }

    public int? CancelledProductCount { get; set; }
    public decimal? CancelledProductTotalPrice { get; set; }
}
