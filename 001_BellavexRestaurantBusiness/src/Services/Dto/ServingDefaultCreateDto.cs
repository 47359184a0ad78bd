/*
 * Serving input with no ProductId, Active or Default, unlike ServingCreateDto.
 */
namespace Bellavex.Restaurant.Business.Services.Dto;

public class ServingDefaultCreateDto
{
    public int ServingTypeId { get; set; }

    public decimal Value { get; set; }

    public string Barcode { get; set; }

    public decimal Price { get; set; }
}
