namespace Bellavex.Restaurant.Business.Services.Stock
{
    public class StockSummaryDto
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int StockMeasureUnitId { get; set; }

        public string StockMeasureUnitName { get; set; }

        /// <summary>
        /// Quantity and QuantityOriginal are separate values, so each must be filled in on its own.
        /// </summary>
        public decimal Quantity { get; set; }

        public decimal QuantityOriginal { get; set; }

        /// <summary>
        /// One of them is set: the row is a material's or a product's.
        /// </summary>
        public int? MaterialId { get; set; }

        public int? ProductId { get; set; }

        public decimal StockPrice { get; set; }
    }
}
