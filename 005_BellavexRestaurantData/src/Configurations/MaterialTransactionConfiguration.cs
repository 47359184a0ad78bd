/*
 * Maps material transactions to their material and organization, each of which exposes a
 * MaterialTransactions collection, and indexes the product and serving ids.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

internal class MaterialTransactionConfiguration : IEntityTypeConfiguration<MaterialTransaction>
{
    public void Configure(EntityTypeBuilder<MaterialTransaction> builder)
    {
        // Both relationships use Restrict, so deleting a material or organization fails while
        // transactions reference it.
        builder.HasOne(x => x.Material).WithMany(x => x.MaterialTransactions).HasForeignKey(x => x.MaterialId).OnDelete(DeleteBehavior.Restrict);
        builder.HasOne(x => x.Organization).WithMany(x => x.MaterialTransactions).HasForeignKey(x => x.OrganizationId).OnDelete(DeleteBehavior.Restrict);
        // ProductId and ServingId get plain indexes, with no relationship configured here.
        builder.HasIndex(x => x.ProductId);
        builder.HasIndex(x => x.ServingId);
    }
}
