/*
 * Sets Entity Framework Core column limits for lookup items and indexes them for lookups by
 * category and code.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

internal class LookupItemEntityConfiguration : IEntityTypeConfiguration<LookupItem>
{
    public void Configure(EntityTypeBuilder<LookupItem> builder)
    {
        builder.Property(x => x.Category).HasMaxLength(255);
        builder.Property(x => x.Code).HasMaxLength(255);
        // The index is not unique, so duplicate Category, Code and Value triples are allowed; it
        // serves filters that start with Category.
        builder.HasIndex(x => new { x.Category, x.Code, x.Value });
    }
}
