/*
 * Order totals for one end-of-day id and order status: price components, order and chair counts,
 * and figures for free and cancelled products. The money fields are nullable decimals and can be
 * null, so code that adds them must default nulls, for example with ?? 0; the two totals counts
 * are plain ints.
 */
namespace Bellavex.Restaurant.Business.Services.Dto;

public class SumOrderPaymentSummaryDto
{
    public int EndOfDayId { get; set; }

    public int OrderStatusId { get; set; }

    public string OrderStatusName { get; set; }

    public decimal? SubTotalPrice { get; set; }

    public decimal? SubDiscountPrice { get; set; }

    public decimal? TotalTaxAmount { get; set; }

    public decimal? ShippingPrice { get; set; }

    public decimal? TotalRound { get; set; }

    public decimal? TotalPrice { get; set; }

    public decimal? TotalPaidPrice { get; set; }

    public int TotalOrderCount { get; set; }
        
    public int TotalChairCount { get; set; }

    /// <summary>
    /// Free and cancelled figures come as count and price pairs, and either part may be null.
    /// </summary>
    public int? FreeProductCount { get; set; }
    public decimal? FreeProductTotalPrice { get; set; }

    public int? CancelledProductCount { get; set; }
    public decimal? CancelledProductTotalPrice { get; set; }
}
