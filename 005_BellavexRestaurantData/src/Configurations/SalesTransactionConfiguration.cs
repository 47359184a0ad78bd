/*
 * Ties each sales transaction to its organization through OrganizationId. Because of Restrict, an
 * organization that still has sales transactions cannot be deleted until they are removed or
 * moved.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;
internal class SalesTransactionConfiguration : IEntityTypeConfiguration<SalesTransaction>
{
    public void Configure(EntityTypeBuilder<SalesTransaction> builder)
    {
        builder.HasOne(x => x.Organization)
            .WithMany(x => x.SalesTransactions)
            .HasForeignKey(x => x.OrganizationId)
            .OnDelete(DeleteBehavior.Restrict);
    }
}
