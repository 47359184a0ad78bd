/*
 * For one order status, splits totals across five order types: packet, come-get-it, self-service,
 * named service and serve. Each type has a nullable decimal total price and a plain int order
 * count.
 */
namespace Bellavex.Restaurant.Business.Services.Dto;

public class SumOrderTypePaymentDto
{
    public int OrderStatusId { get; set; }

    public string OrderStatusName { get; set; }

    public decimal? PacketTotalPrice { get; set; }
        
    public int PacketOrderCount { get; set; }

    public decimal? ComeGetItTotalPrice { get; set; }

    public int ComeGetItOrderCount { get; set; }
        
    public decimal? SelfServiceTotalPrice { get; set; }

    public int SelfServiceOrderCount  { get; set; }
        
    public decimal? NamedServiceTotalPrice { get; set; }

    public int NamedServiceOrderCount { get; set; }
        
    public decimal? ServeTotalPrice { get; set; }

    public int ServeOrderCount { get; set; }
}
