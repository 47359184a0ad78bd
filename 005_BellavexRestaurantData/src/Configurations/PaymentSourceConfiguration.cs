/*
 * Links each payment method to its payment source; Restrict blocks deleting a source while any
 * method still references it.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

internal class PaymentSourceConfiguration : IEntityTypeConfiguration<PaymentSource>
{
    public void Configure(EntityTypeBuilder<PaymentSource> builder)
    {
        builder.HasMany(x => x.PaymentMethods).WithOne(x => x.PaymentSource).HasForeignKey(x => x.PaymentSourceId).OnDelete(DeleteBehavior.Restrict);
    }
}
