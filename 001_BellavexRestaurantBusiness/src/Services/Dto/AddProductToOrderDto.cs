/*
 * Carries a request to add products to one order, where each entry gives a product, a serving, a
 * note and the chosen feature ids.
 */
namespace Bellavex.Restaurant.Business.Services.Dto;

public class AddProductToOrderDto
{
    public int OrderId { get; set; }
    public List<AddProductToOrderSubDto> Products { get; set; }
}

public class AddProductToOrderSubDto
{
    public int ProductId { get; set; }
    public int ServingId { get; set; }
    public string Note { get; set; }
    public int[] FeatureIds { get; set; }
}
