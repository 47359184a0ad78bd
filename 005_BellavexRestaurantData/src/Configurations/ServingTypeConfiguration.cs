/*
 * Maps serving types to their organization with Restrict delete, so an organization with serving
 * types cannot be removed. Deleted and OrganizationId are indexed for filtering by those columns.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;
internal class ServingTypeConfiguration : IEntityTypeConfiguration<ServingType>
{
    public void Configure(EntityTypeBuilder<ServingType> builder)
    {
        builder.HasIndex(x => x.Deleted);

        builder.HasOne(x => x.Organization)
            .WithMany(x => x.ServingTypes)
            .HasForeignKey(x => x.OrganizationId)
            .OnDelete(DeleteBehavior.Restrict);

        builder.HasIndex(x => x.OrganizationId);
    }
}
