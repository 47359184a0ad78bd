/*
 * Groups a single OrderBo (in Orders) with lists of OrderProductBo and PaymentBo records.
 */
using Bellavex.Restaurant.Entity.Bo;

namespace Bellavex.Restaurant.Business.Services.Dto;

public class FakeBillReportDto
{
    public OrderBo Orders { get; set; }
    public List<OrderProductBo> OrderProducts { get; set; }
    public List<PaymentBo> Payments { get; set; }
}
