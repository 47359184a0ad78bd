/*
 * Carries a single decimal amount, the courier's received payment.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class CourierDetailDto
    {
        public decimal ReceivedPayment { get; set; }
    }
}
