/*
 * Maps menu groups as a tree through the self-referencing Parent and Children relationship, and
 * links each group to a language and an organization.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

internal class MenuGroupConfiguration : IEntityTypeConfiguration<MenuGroup>
{
    public void Configure(EntityTypeBuilder<MenuGroup> builder)
    {
        builder.HasIndex(x => x.Deleted);
        builder.HasOne(x => x.Language).WithMany(x => x.MenuGroups).HasForeignKey(x => x.LanguageId).OnDelete(DeleteBehavior.Restrict);
        // Because of Restrict, a group that still has children cannot be deleted, so a subtree has
        // to be removed from the leaves upward.
        builder.HasOne(x => x.Parent).WithMany(x => x.Children).HasForeignKey(x => x.ParentId).OnDelete(DeleteBehavior.Restrict);
        // Language and organization deletes are likewise blocked while groups reference them.
        builder.HasOne(x => x.Organization).WithMany(x => x.MenuGroups).HasForeignKey(x => x.OrganizationId).OnDelete(DeleteBehavior.Restrict);
        builder.HasIndex(x => x.OrganizationId);
    }
}
