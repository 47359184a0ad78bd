/*
 * Maps the join between products and printers, keyed on both ids so each product–printer pair is
 * stored only once.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;
internal class ProductPrinterConfiguration : IEntityTypeConfiguration<ProductPrinter>
{
    public void Configure(EntityTypeBuilder<ProductPrinter> builder)
    {
        builder.HasKey(x => new { x.ProductId, x.PrinterId });

        // Both sides cascade, so deleting a printer or a product also removes its link rows.
        builder.HasOne(x => x.Printer)
            .WithMany(x => x.Products)
            .HasForeignKey(x => x.PrinterId)
            .OnDelete(DeleteBehavior.Cascade);

        builder.HasOne(x => x.Product)
            .WithMany(x => x.Printers)
            .HasForeignKey(x => x.ProductId)
            .OnDelete(DeleteBehavior.Cascade);
    }
}
