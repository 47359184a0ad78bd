/*
 * Indexes the change log by table and record together, and by field or operation alone.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

class DataChangeLogEntityConfiguration : IEntityTypeConfiguration<DataChangeLogEntry>
{
    public void Configure(EntityTypeBuilder<DataChangeLogEntry> builder)
    {
        // RecordTable leads, so this index also serves table-only searches but not RecordId-only
        // ones.
        builder.HasIndex(x => new { x.RecordTable, x.RecordId});

        builder.HasIndex(x => new {x.Field});
        builder.HasIndex(x => new {x.Operation});
    }
}
