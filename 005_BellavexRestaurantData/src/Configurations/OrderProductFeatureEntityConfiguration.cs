/*
 * Stores the additional price of an order product feature as a decimal with precision 18 and scale
 * 2, matching the other order money columns.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

internal class OrderProductFeatureEntityConfiguration : IEntityTypeConfiguration<OrderProductFeature>
{
    public void Configure(EntityTypeBuilder<OrderProductFeature> builder)
    {
        builder.Property(b => b.AdditionalPrice).HasPrecision(18, 2);
    }
}
