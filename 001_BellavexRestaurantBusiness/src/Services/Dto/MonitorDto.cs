/*
 * A monitor's id, name and dates; MonitorDetailDto adds the products it shows.
 */
namespace Bellavex.Restaurant.Business.Services.Dto;

public class MonitorDto
{
    public int Id { get; set; }
    public string Name { get; set; }
    public DateTime CreateDate { get; set; }
    public DateTime UpdateDate { get; set; }
}
