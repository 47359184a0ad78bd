/*
 * Input for creating a serving on a product; Active and Default are nullable, so leaving them out
 * differs from sending false.
 */
namespace Bellavex.Restaurant.Business.Services.Dto;

public class ServingCreateDto
{
    public int ServingTypeId { get; set; }

    public decimal Value { get; set; }

    public string Barcode { get; set; }

    public bool? Active { get; set; }

    public bool? Default { get; set; }

    public int ProductId { get; set; }
    
    public decimal Price { get; set; }
}
