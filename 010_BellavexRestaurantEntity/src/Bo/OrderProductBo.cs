/*
 * Holds one product line of an order in a flat shape, linked by OrderId and ProductId, with
 * serving, price, count, status and display texts. It holds no logic, and nothing here combines
 * Price with Count.
 */
namespace Bellavex.Restaurant.Entity.Bo
{
    public class OrderProductBo
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public int OrderId { get; set; }
        public int ServingId { get; set; }
        public string ServingName { get; set; }
        public int StatusId { get; set; }
        public decimal Price { get; set; }
        public bool Extra { get; set; }
        public bool Selected { get; set; }
        public string CurrencyUnit { get; set; }
        public int ProductMainId { get; set; }
        public string Note { get; set; }
        public int Count { get; set; }
        public string Features { get; set; }
        public string PayState { get; set; }
        public string StatusNote { get; set; }
        public string ClientName { get; set; }
    }
}
