/*
 * Sets Entity Framework Core column types, defaults, indexes and relationships for orders,
 * covering money amounts, coordinates, the order number, the owning organization and table group,
 * and the last editing client.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

internal class OrderEntityTypeConfiguration : IEntityTypeConfiguration<Order>
{
    public void Configure(EntityTypeBuilder<Order> builder)
    {
        // Every money amount uses precision 18 and scale 2, holding up to 16 integer digits and
        // two decimals, so a value such as 12.345 cannot be kept exactly.
        builder.Property(b => b.SubTotalPrice).HasPrecision(18, 2);
        builder.Property(b => b.SubDiscountPrice).HasPrecision(18, 2);
        builder.Property(b => b.TotalTaxAmount).HasPrecision(18, 2);
        builder.Property(b => b.ShippingPrice).HasPrecision(18, 2);
        builder.Property(b => b.TotalRound).HasPrecision(18, 2);
        builder.Property(b => b.TotalPrice).HasPrecision(18, 2);
        builder.Property(b => b.TotalPaidPrice).HasPrecision(18, 2);
        builder.Property(b => b.TakeAwayAreaAmount).HasPrecision(18, 2);
        builder.Property(b => b.FreeProductTotalPrice).HasPrecision(18, 2);
        builder.Property(b => b.CancelledProductTotalPrice).HasPrecision(18, 2);
        builder.HasIndex(x => x.Deleted);
        // Precision 12 with scale 9 leaves three integer digits, enough for latitude up to 90 and
        // longitude up to 180 degrees either way.
        builder.Property(e => e.Latitude).HasPrecision(12, 9);
        builder.Property(e => e.Longitude).HasPrecision(12, 9);
        // OrderNo gets a database default of 0 for inserts that do not supply it.
        builder.Property(p => p.OrderNo).HasDefaultValue(0);
        builder.HasOne(x => x.Organization).WithMany(x => x.Orders).HasForeignKey(x => x.OrganizationId).OnDelete(DeleteBehavior.Restrict);
        // Table group is a one-way relationship with no collection on the other side; Restrict
        // blocks deleting a group that orders still reference.
        builder.HasOne(x => x.TableGroup).WithMany().HasForeignKey(x => x.TableGroupId).OnDelete(DeleteBehavior.Restrict);
        // Client id and name are capped at 255 characters and each gets its own index for lookups
        // by the client that last edited an order.
        builder.Property(x => x.LastEditedByClientUuid).HasMaxLength(255);
        builder.HasIndex(x => x.LastEditedByClientUuid);
        builder.Property(x => x.LastEditedByClientName).HasMaxLength(255);
        builder.HasIndex(x => x.LastEditedByClientName);
    }
}
