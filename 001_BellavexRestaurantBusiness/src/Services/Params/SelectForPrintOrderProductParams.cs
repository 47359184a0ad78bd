/*
 * Pairs a product id with an order-product id; both default to 0 when not set.
 */
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Params;

public class SelectForPrintOrderProductParams 
{
    public int ProductId { get; set; }
    public int OrderProductId {get;set;}
}
