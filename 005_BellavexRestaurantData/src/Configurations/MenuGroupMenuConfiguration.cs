/*
 * Maps the join between menus and menu groups, scoped by organization, as its own entity with
 * three foreign keys.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

internal class MenuGroupMenuConfiguration : IEntityTypeConfiguration<MenuGroupMenu>
{
    public void Configure(EntityTypeBuilder<MenuGroupMenu> builder)
    {

        // The key spans menu, organization and group ids, so one menu and group pair can be linked
        // once per organization; the listed order sets the key column order.
        builder.HasKey(x => new { x.MenuId, x.OrganizationId, x.MenuGroupId });
        // All three relationships use Restrict, so a menu, group or organization cannot be deleted
        // while link rows point to it.
        builder.HasOne(x => x.MenuGroup).WithMany(x => x.Menus).HasForeignKey(x => x.MenuGroupId).OnDelete(DeleteBehavior.Restrict);
        builder.HasOne(x => x.Menu).WithMany(x => x.MenuGroups).HasForeignKey(x => x.MenuId).OnDelete(DeleteBehavior.Restrict);
        builder.HasOne(x => x.Organization).WithMany(x => x.MenuGroupMenus).HasForeignKey(x => x.OrganizationId).OnDelete(DeleteBehavior.Restrict);
    }
}
