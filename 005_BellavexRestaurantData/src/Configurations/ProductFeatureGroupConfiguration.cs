/*
 * Models the product to feature group link table with a composite key of ProductId then
 * FeatureGroupId, so a product joins a given feature group at most once.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

internal class ProductFeatureGroupConfiguration : IEntityTypeConfiguration<ProductFeatureGroup>
{
    public void Configure(EntityTypeBuilder<ProductFeatureGroup> builder)
    {
        builder.HasKey(x => new { ProductId = x.ProductId, FeatureGroupId = x.FeatureGroupId });

        // With Restrict on both sides, a feature group or product can only be deleted after its
        // link rows are removed.
        builder.HasOne(x => x.FeatureGroup).WithMany(x => x.Products).HasForeignKey(x => x.FeatureGroupId).OnDelete(DeleteBehavior.Restrict);

        builder.HasOne(x => x.Product).WithMany(x => x.FeatureGroups).HasForeignKey(x => x.ProductId).OnDelete(DeleteBehavior.Restrict);
    }
}
