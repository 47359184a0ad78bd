/*
 * Input for editing an existing receipt, found by Id, carrying only a new transaction date and
 * description.
 */
using System;

namespace Bellavex.Restaurant.Business.Services.Stock
{
    public class StockReceiptUpdateDto
    {
        public Guid Id { get; set; }

        public DateTime TranDate { get; set; }

        public string? Description { get; set; }
    }
}
