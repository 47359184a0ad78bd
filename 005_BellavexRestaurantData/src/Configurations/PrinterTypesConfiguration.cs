/*
 * Maps printer types to the PrinterTypes table with a caller-supplied primary key, since
 * ValueGeneratedNever turns off database key generation, and a name of at most 2048 characters.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

public class PrinterTypesConfiguration : IEntityTypeConfiguration<PrinterTypes>
{
    public void Configure(EntityTypeBuilder<PrinterTypes> builder)
    {
        builder.ToTable("PrinterTypes");

        builder.Property(x => x.Id).ValueGeneratedNever();

        builder.Property(x => x.Name).HasMaxLength(2048);

        builder.HasKey(x => x.Id);
    }
}
