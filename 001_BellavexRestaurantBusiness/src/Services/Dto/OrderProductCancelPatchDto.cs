/*
 * Carries only the status note sent with an order product cancellation.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class OrderProductCancelPatchDto
    {
        public string StatusNote { get; set; }
    }
}
