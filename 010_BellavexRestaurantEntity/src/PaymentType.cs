namespace Bellavex.Restaurant.Entity
{
    /// <summary>
    /// Lookup row of a payment line kind (ids as in PaymentTypeEnum).
    /// </summary>
    public class PaymentType : IEntityWithIntKey
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
