/*
 * Adds the StockReceipts set to the partial PrisarelContext model.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data;

public partial class PrisarelContext
{
    public DbSet<StockReceipt> StockReceipts { get; set; }
}
