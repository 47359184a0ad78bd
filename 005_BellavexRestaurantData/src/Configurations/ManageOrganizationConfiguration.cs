/*
 * Maps the many-to-many link between users and the organizations they manage as a join entity with
 * its own composite key.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

internal class ManageOrganizationConfiguration : IEntityTypeConfiguration<ManageOrganization>
{
    public void Configure(EntityTypeBuilder<ManageOrganization> builder)
    {
        // The id pair is the key, so a user can be linked to a given organization at most once.
        builder.HasKey(x => new { x.OrganizationId, x.UserId });
        // Restrict on both sides means a user or organization cannot be deleted while link rows
        // still point to it.
        builder.HasOne(x => x.User).WithMany(x => x.ManageOrganizations).HasForeignKey(x => x.UserId).OnDelete(DeleteBehavior.Restrict);
        builder.HasOne(x => x.Organization).WithMany(x => x.ManageUsers).HasForeignKey(x => x.OrganizationId).OnDelete(DeleteBehavior.Restrict);
    }
}
