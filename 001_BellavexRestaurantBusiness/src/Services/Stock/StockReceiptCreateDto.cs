/*
 * Input for creating a stock receipt: transaction date, optional description and receipt type,
 * with no id or audit fields.
 */
using Bellavex.Restaurant.Entity.Enums;
using System;

namespace Bellavex.Restaurant.Business.Services.Stock
{
    public class StockReceiptCreateDto
    {
        public DateTime TranDate { get; set; }

        public string? Description { get; set; }

        public StockReceiptTypes StockReceiptType { get; set; }
    }
}
