/*
 * Adds the StockReceiptItems set to the partial PrisarelContext model.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data;

public partial class PrisarelContext
{
    public DbSet<StockReceiptItem> StockReceiptItems { get; set; }
}
