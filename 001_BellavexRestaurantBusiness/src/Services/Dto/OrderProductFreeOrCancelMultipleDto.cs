/*
 * Names one order, a status note, and the ids of several order product lines.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class OrderProductFreeOrCancelMultipleDto
    {
        public int OrderId { get; set; }

        public string StatusNote { get; set; }
        public int[] OrderProductIds { get; set; }
    }
}
