using System.Collections.Generic;

namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// Where the money of a payment method goes (cash box, bank).
    /// </summary>
    public class PaymentSource : ISoftDeleteEntityWithIntKey
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Deleted { get; set; }
        public List<PaymentMethod> PaymentMethods { get; set; }
    }
}
