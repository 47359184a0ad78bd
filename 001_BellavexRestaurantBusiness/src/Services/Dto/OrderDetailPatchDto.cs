/*
 * Carries only a new note for an order.
 */
namespace Bellavex.Restaurant.Business.Services.Dto;

public class OrderDetailPatchDto
{
    public string Note { get; set; }
}
