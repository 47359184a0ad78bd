/*
 * Totals for free products, cancelled products and cancelled orders, each given as a plain int
 * count and a nullable decimal price.
 */
namespace Bellavex.Restaurant.Business.Services.Dto;

public class SumOrderProductSummaryDto
{
    public int TotalFreeProductCount { get; set; }
    public decimal? TotalFreeProductPrice { get; set; }
    
    public int TotalCancelledProductCount { get; set; }
    public decimal? TotalCancelledProductPrice { get; set; }

    public int TotalCanceledOrderCount { get; set; }
    public decimal? TotalCanceledOrderPrice { get; set; }
}
