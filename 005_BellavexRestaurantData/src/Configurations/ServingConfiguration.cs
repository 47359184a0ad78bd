/*
 * Maps servings with links to an organization and a product. Both links use Restrict, so neither
 * parent can be deleted while servings reference it. Deleted and OrganizationId are indexed for
 * filtering on those columns.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

internal class ServingConfiguration : IEntityTypeConfiguration<Serving>
{
    public void Configure(EntityTypeBuilder<Serving> builder)
    {
        builder.HasIndex(x => x.Deleted);

        builder.HasOne(x => x.Organization)
            .WithMany(x => x.Servings)
            .HasForeignKey(x => x.OrganizationId)
            .OnDelete(DeleteBehavior.Restrict);

        builder.HasOne(x => x.Product)
            .WithMany(x => x.Servings)
            .HasForeignKey(x => x.ProductId)
            .OnDelete(DeleteBehavior.Restrict);



        builder.HasIndex(x => x.OrganizationId);
    }
}
