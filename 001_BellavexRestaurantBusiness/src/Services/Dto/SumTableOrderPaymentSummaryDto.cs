/*
 * Same totals as SumTableGroupOrderPaymentSummaryDto, narrowed to a single table and still naming
 * the table group it belongs to. Price components are non-nullable decimals; only the free and
 * cancelled product figures can be null, so a reader summing them should default nulls to zero.
 */
namespace Bellavex.Restaurant.Business.Services.Dto;

public class SumTableOrderPaymentSummaryDto
{
    public string TableName { get; set; }

    public int TableId { get; set; }
        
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
    
    public int? FreeProductCount { get; set; }
    public decimal? FreeProductTotalPrice { get; set; }

    public int? CancelledProductCount { get; set; }
    public decimal? CancelledProductTotalPrice { get; set; }
}
