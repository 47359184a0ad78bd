/*
 * Stores the transaction type enum as an indexed int. Each stock transaction links to an
 * organization, a stock measure unit and an EndOfDay row, with no back-collection and with
 * Restrict delete.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Data.Configurations;

internal class StockTransactionEntityConfiguration : IEntityTypeConfiguration<StockTransaction>
{
    public void Configure(EntityTypeBuilder<StockTransaction> builder)
    {
        builder.HasIndex(x => x.StockTransactionType);
        
        builder
            .Property(b => b.StockTransactionType)
            .HasConversion<int>();

        builder.HasOne(x => x.Organization)
            .WithMany()
            .HasForeignKey(x => x.OrganizationId)
            .OnDelete(DeleteBehavior.Restrict);

        builder.HasOne(x => x.StockMeasureUnit)
            .WithMany()
            .HasForeignKey(x => x.StockMeasureUnitId)
            .OnDelete(DeleteBehavior.Restrict);

        // Restrict here means an EndOfDay row cannot be deleted while stock transactions still
        // reference it.
        builder.HasOne(x => x.EndOfDay)
            .WithMany()
            .HasForeignKey(x => x.EndOfDayId)
            .OnDelete(DeleteBehavior.Restrict);
    }
}
