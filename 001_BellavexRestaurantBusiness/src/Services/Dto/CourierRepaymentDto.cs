/*
 * Pairs a set of order ids with a single courier id.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class CourierRepaymentDto
    {
        public int[] OrderIds { get; set; }

        public int CourierId { get; set; }
    }
}
