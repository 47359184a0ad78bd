/*
 * Configures products: indexes on the deleted flag and the organization, plus restricted links to
 * report group, organization and stock measure unit.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

internal class ProductConfiguration : IEntityTypeConfiguration<Product>
{
    public void Configure(EntityTypeBuilder<Product> builder)
    {
        builder.HasIndex(x => x.Deleted); //SPEEDUP

        builder.HasOne(x => x.ReportGroup).WithMany(x => x.Products).HasForeignKey(x => x.ReportGroupId).OnDelete(DeleteBehavior.Restrict);

        builder.HasOne(x => x.Organization).WithMany(x => x.Products).HasForeignKey(x => x.OrganizationId).OnDelete(DeleteBehavior.Restrict);

        builder.HasIndex(x => x.OrganizationId);

        // WithMany() with no argument means the measure unit has no navigation back to its
        // products; it still cannot be deleted while a product uses it for stock.
        builder.HasOne(x => x.StockMeasureUnit).WithMany().HasForeignKey(x => x.StockMeasureUnitId).OnDelete(DeleteBehavior.Restrict);
    }
}
