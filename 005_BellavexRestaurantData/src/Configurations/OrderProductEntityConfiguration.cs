/*
 * Configures order products with two-decimal money columns and the link to the serving they were
 * ordered from.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

internal class OrderProductEntityConfiguration : IEntityTypeConfiguration<OrderProduct>
{
    public void Configure(EntityTypeBuilder<OrderProduct> builder)
    {
        builder.Property(b => b.Price).HasPrecision(18, 2);
        builder.Property(b => b.TaxAmount).HasPrecision(18, 2);
        // The serving lists its order products in Orders; Restrict blocks deleting a serving that
        // order products still use.
        builder.HasOne(x => x.Serving).WithMany(x => x.Orders).HasForeignKey(x => x.ServingId).OnDelete(DeleteBehavior.Restrict);
    }
}
