/*
 * Models the product to monitor link table keyed by ProductId and MonitorId, so each product is
 * linked to a given monitor at most once.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

internal class ProductMonitorConfiguration : IEntityTypeConfiguration<ProductMonitor>
{
    public void Configure(EntityTypeBuilder<ProductMonitor> builder)
    {
        builder.HasKey(x => new { x.ProductId, x.MonitorId });

        // With Restrict on both sides, deleting a monitor or product requires removing its link
        // rows first.
        builder.HasOne(x => x.Monitor).WithMany(x => x.Products).HasForeignKey(x => x.MonitorId).OnDelete(DeleteBehavior.Restrict);

        builder.HasOne(x => x.Product).WithMany(x => x.Monitors).HasForeignKey(x => x.ProductId).OnDelete(DeleteBehavior.Restrict);
    }
}
