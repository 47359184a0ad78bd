/*
 * Maps menus to their language and owning organization, each of which exposes a Menus collection,
 * and indexes the Deleted flag and the organization id.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

internal class MenuConfiguration : IEntityTypeConfiguration<Menu>
{
    public void Configure(EntityTypeBuilder<Menu> builder)
    {
        builder.HasIndex(x => x.Deleted);
        // Restrict keeps a language or organization from being deleted while menus still reference
        // it.
        builder.HasOne(x => x.Language).WithMany(x => x.Menus).HasForeignKey(x => x.LanguageId).OnDelete(DeleteBehavior.Restrict);
        builder.HasOne(x => x.Organization).WithMany(x => x.Menus).HasForeignKey(x => x.OrganizationId).OnDelete(DeleteBehavior.Restrict);
        builder.HasIndex(x => x.OrganizationId);
    }
}
