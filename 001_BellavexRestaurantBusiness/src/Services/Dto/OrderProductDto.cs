/*
 * Describes one product line of an order: the product and serving with their names, unit price,
 * total price, tax, currency, note, item status and chosen features. It also repeats the order's
 * last-editing client and edit date, so each line carries that order-level data. The client name
 * and uuid are strings that may be null, and OrderEditDate is null when unset.
 */
namespace Bellavex.Restaurant.Business.Services.Dto
{
    public class OrderProductDto
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public int ServingId { get; set; }
        public string ServingName { get; set; }
        public decimal Price { get; set; }
        public bool Selected { get; set; }
        public decimal TotalPrice { get; set; }
        public decimal TaxAmount { get; set; }
        public string CurrencyUnit { get; set; }
        public string Note { get; set; }
        public OrderItemStatusDto Status { get; set; }
        public List<OrderProductFeatureDto> Features { get; set; }
        public string OrderLastEditedByClientName { get; set; }
        public int OrderLastEditedByClientId { get; set; }
        public string OrderLastEditedByClientUuid { get; set; }
        public DateTime? OrderEditDate { get; set; }
    }
}
