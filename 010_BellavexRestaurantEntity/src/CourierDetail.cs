/*
 * Stores the payment amount received for a courier, identified by CourierId, with a User
 * reference.
 */
namespace Bellavex.Restaurant.Entity
{
    public class CourierDetail : IEntityWithIntKey
    {
        public int Id { get; set; }
        public int CourierId { get; set; }
        public decimal ReceivedPayment { get; set; }
        public User User { get; set; }
    }
}
