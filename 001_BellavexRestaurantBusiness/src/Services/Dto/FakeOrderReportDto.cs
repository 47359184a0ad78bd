/*
 * Groups a single OrderBo (in Orders) with a list of OrderProductBo records.
 */
using Bellavex.Restaurant.Entity.Bo;

namespace Bellavex.Restaurant.Business.Services.Dto;

public class FakeOrderReportDto
{
    public OrderBo Orders { get; set; }
    public List<OrderProductBo> OrderProducts { get; set; }
}
