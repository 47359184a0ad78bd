/*
 * Configures payments: a fixed-precision price column and links to payment method and payment
 * tool, neither of which can be deleted while payments reference it.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

internal class PaymentEntityTypeConfiguration : IEntityTypeConfiguration<Payment>
{
    public void Configure(EntityTypeBuilder<Payment> builder)
    {
        // Precision 18 and scale 2 allow up to 16 digits before the point and 2 after.
        builder.Property(b => b.Price).HasPrecision(18, 2);

        builder.HasOne(x => x.PaymentMethod).WithMany(x => x.Payments).HasForeignKey(x => x.PaymentMethodId).OnDelete(DeleteBehavior.Restrict);

        builder.HasOne(x => x.PaymentTool).WithMany(x => x.Payments).HasForeignKey(x => x.PaymentToolId).OnDelete(DeleteBehavior.Restrict);
    }
}
