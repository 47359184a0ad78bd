/*
 * Links each payment tool to its payment method; Restrict blocks deleting a method while any tool
 * still points to it.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Entity;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Bellavex.Restaurant.Data.Configurations;

internal class PaymentMethodConfiguration : IEntityTypeConfiguration<PaymentMethod>
{
    public void Configure(EntityTypeBuilder<PaymentMethod> builder)
    {
        builder.HasMany(x => x.PaymentTools).WithOne(x => x.PaymentMethod).HasForeignKey(x => x.PaymentMethodId).OnDelete(DeleteBehavior.Restrict);
    }
}
