/*
 * Ties each material to its stock measure unit and owning organization through one-way
 * relationships with no collection on the other side.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

internal class MaterialEntityConfiguration : IEntityTypeConfiguration<Material>
{
    public void Configure(EntityTypeBuilder<Material> builder)
    {
        // Restrict blocks deleting a measure unit or organization that materials still reference.
        builder.HasOne(x => x.StockMeasureUnit).WithMany().HasForeignKey(x => x.StockMeasureUnitId).OnDelete(DeleteBehavior.Restrict);
        builder.HasOne(x => x.Organization).WithMany().HasForeignKey(x => x.OrganizationId).OnDelete(DeleteBehavior.Restrict);
    }
}
