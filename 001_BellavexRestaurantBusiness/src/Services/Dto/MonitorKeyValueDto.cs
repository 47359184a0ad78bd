/*
 * Holds only a monitor's id and name as a key-value pair.
 */
namespace Bellavex.Restaurant.Business.Services.Dto;

public class MonitorKeyValueDto
{
    public int Id { get; set; }
    public string Name { get; set; }
}
