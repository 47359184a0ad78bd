/*
 * Sets printer insert defaults: a PrinterTypeId left at 0, the int default, is left out by EF so
 * the database stores 10, while IsActive is always sent so an explicit false is kept rather than
 * replaced by true.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

public class PrinterConfiguration : IEntityTypeConfiguration<Printer>
{
    public void Configure(EntityTypeBuilder<Printer> builder)
    {
        builder.Property(p => p.PrinterTypeId).HasDefaultValue(10);

        builder.Property(p => p.IsActive).HasDefaultValue(true).ValueGeneratedNever();
    }
}
