/*
 * Carries only the status note sent when marking an order product free.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class OrderProductFreePatchDto
    {
        public string StatusNote { get; set; }
    }
}
