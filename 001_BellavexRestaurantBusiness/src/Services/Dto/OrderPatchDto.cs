/*
 * Carries four plain int ids, each of which is 0 unless set.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class OrderPatchDto
    {
        public int CourierId { get; set; }
        public int EmployeeId { get; set; }
        public int CustomerId { get; set; }
        public int PaymentPreferenceId { get; set; }
    }
}
