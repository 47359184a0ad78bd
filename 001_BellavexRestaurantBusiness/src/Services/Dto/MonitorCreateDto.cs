/*
 * Carries a new monitor's name and the kitchen ids linked to it.
 */
namespace Bellavex.Restaurant.Business.Services.Dto;

public class MonitorCreateDto
{
    public string Name { get; set; }
    public int[] KitchenIds { get; set; }
}
