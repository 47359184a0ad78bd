/*
 * Adds the MaterialUnitPrices set to the partial PrisarelContext model.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data;

public partial class PrisarelContext
{
    public DbSet<MaterialUnitPrice> MaterialUnitPrices { get; set; }
}
