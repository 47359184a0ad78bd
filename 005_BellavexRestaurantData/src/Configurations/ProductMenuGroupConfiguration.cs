/*
 * Records which products belong to which menu groups per organization, each link row tied to its
 * product, menu group and organization with Restrict deletes.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Data.Configurations;

internal class ProductMenuGroupConfiguration : IEntityTypeConfiguration<ProductMenuGroup>
{
    public void Configure(EntityTypeBuilder<ProductMenuGroup> builder)
    {
        // OrganizationId is part of the key, so a product and menu group pair can occur once per
        // organization; for example, product 5 in group 2 may exist for organizations 1 and 3.
        builder.HasKey(x => new { x.ProductId, x.OrganizationId, x.MenuGroupId });

        builder.HasOne(x => x.MenuGroup).WithMany(x => x.Products).HasForeignKey(x => x.MenuGroupId).OnDelete(DeleteBehavior.Restrict);

        builder.HasOne(x => x.Product).WithMany(x => x.MenuGroups).HasForeignKey(x => x.ProductId).OnDelete(DeleteBehavior.Restrict);

        builder.HasOne(x => x.Organization).WithMany(x => x.ProductMenuGroups).HasForeignKey(x => x.OrganizationId).OnDelete(DeleteBehavior.Restrict);
    }
}
