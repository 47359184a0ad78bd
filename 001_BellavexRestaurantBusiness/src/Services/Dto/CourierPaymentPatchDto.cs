/*
 * Carries a received payment amount plus a Pay flag for a courier patch.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class CourierPaymentPatchDto
    {
        public decimal ReceivedPayment { get; set; }
        public bool Pay { get; set; }
    }
}
