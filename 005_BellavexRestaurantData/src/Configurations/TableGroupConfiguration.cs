/*
 * Adds an index on TableGroup.Deleted, the only setting here, for queries that filter on that
 * column.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

internal class TableGroupConfiguration : IEntityTypeConfiguration<TableGroup>
{
    public void Configure(EntityTypeBuilder<TableGroup> builder)
    {
        builder.HasIndex(x => x.Deleted);
    }
}
