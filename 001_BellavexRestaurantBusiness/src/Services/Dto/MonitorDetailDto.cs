namespace Bellavex.Restaurant.Business.Services.Dto;

/// <summary>
/// Monitor with the products it shows (the link rows replaced by their products).
/// </summary>
public class MonitorDetailDto : MonitorDto
{
    public List<ProductKeyValueDto> Products { get; set; }
}
