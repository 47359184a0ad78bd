/*
 * Update body for a serving; unlike ServingCreateDto, Active and Default are plain bools, so an
 * omitted value reads as false.
 */
namespace Bellavex.Restaurant.Business.Services.Dto;

public class ServingUpdateDto
{
    public int ServingTypeId { get; set; }

    public decimal Value { get; set; }

    public string Barcode { get; set; }

    public bool Active { get; set; }
    
    public bool Default { get; set; }
    
    public decimal Price { get; set; }
}
