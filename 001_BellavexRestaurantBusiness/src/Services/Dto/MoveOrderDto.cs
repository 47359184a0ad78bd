/*
 * Describes where to move an order: an optional table or table group, an optional target order
 * type, and a reprint flag.
 */
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services.Dto;

public class MoveOrderDto
{
    public int? TableId { get; set; }
    public int? TableGroupId { get; set; }
    public bool ReprintMovedOrder { get; set; }
    public OrderTypeEnums? TargetType { get; set; }
}
