/*
 * Input for adding a line to a stock receipt: optional product and material ids, a measure unit, a
 * unit price and quantities.
 */
namespace Bellavex.Restaurant.Business.Services.Stock
{
    public class StockReceiptItemAddDto
    {
        public int? ProductId { get; set; }

        public int? MaterialId { get; set; }

        public int StockMeasureUnitId { get; set; }

        public decimal UnitPrice { get; set; }

        public decimal Quantity { get; set; }

        public decimal CurrentQuantity { get; set; }
    }
}
