/*
 * Extends the serve-order creation fields with the order product ids to move, an optional target
 * order, a target type and reprint flags.
 */
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services.Dto;

public class MoveOrderProductDto : OrderServeCreateDto
{
    public int? TargetOrderId { get; set; }
    public int[] OrderProductIds { get; set; }
    public bool ReprintMovedOrder { get; set; }
    public OrderTypeEnums TargetOrderType { get; set; }
    public bool ReprintSourceOrder { get; set; }
}
