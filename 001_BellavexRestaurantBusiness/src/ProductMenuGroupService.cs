/*
 * Keeps product-to-menu-group link rows, scoped by organization, in step from either side: by menu
 * group or by product. Update methods stage deletes and inserts and then save once. Add methods
 * commit the deletes first and the inserts in a second SaveChangesAsync. Each returns whether its
 * last save changed any row.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business;

public class ProductMenuGroupService {
    #region Update

    public async Task<bool> MenuGroupUpdateAsync(int menuGroupId, int organizationId, int[] productIds, PrisarelContext context) {
        // A null list leaves the links untouched and reports success, while an empty array clears
        // every link for the menu group in this organization.
        if (productIds == null) return true;
        List<ProductMenuGroup> pmglist = new List<ProductMenuGroup>();
        var pmgs = await context.ProductMenuGroups.Where(x => x.MenuGroupId == menuGroupId && x.OrganizationId == organizationId).ToListAsync();
        context.ProductMenuGroups.RemoveRange(pmgs);
        if (productIds.Length != 0) {
            pmglist = productIds.Select(x => new ProductMenuGroup() {
                ProductId = x,
                MenuGroupId = menuGroupId,
                OrganizationId = organizationId
            }).ToList();
            await context.ProductMenuGroups.AddRangeAsync(pmglist);
        }

        return await context.SaveChangesAsync() > 0;
    }

    public async Task<bool> ProductUpdateAsync(int productId, int organizationId, int[] menuGroupIds, PrisarelContext context) {
        var pmgs = await context.ProductMenuGroups.Where(x => x.ProductId == productId && x.OrganizationId == organizationId).ToListAsync();
        context.ProductMenuGroups.RemoveRange(pmgs);

        // Distinct drops repeated ids, so input [3, 3, 7] yields two rows.
        var items = menuGroupIds.Distinct().Select(id => new ProductMenuGroup() {
            ProductId = productId,
            MenuGroupId = id,
            OrganizationId = organizationId
        }).ToList();
        // Removal and insertion share one SaveChangesAsync call, so a product whose links are
        // cleared by an empty id list still returns true.
        if (items.Count > 0) {
            await context.ProductMenuGroups.AddRangeAsync(items);
        }

        return await context.SaveChangesAsync() > 0;
    }

    #endregion

    #region Insert

    public async Task<bool> MenuGroupAddAsync(int menuGroupId, int organizationId, int[] productIds, PrisarelContext context) {
        if (productIds == null) return true;
        List<ProductMenuGroup> pmglist = new List<ProductMenuGroup>();
        var pmgs = await context.ProductMenuGroups.Where(x => x.MenuGroupId == menuGroupId && x.OrganizationId == organizationId).ToListAsync();
        context.ProductMenuGroups.RemoveRange(pmgs);
        // Removals are committed here, so the returned value reflects only the insert save: an
        // empty productIds gives false even after rows were deleted.
        await context.SaveChangesAsync();
        foreach (var productId in productIds) {
            pmglist.Add(new ProductMenuGroup() {
                ProductId = productId,
                MenuGroupId = menuGroupId,
                OrganizationId = organizationId
            });
        }

        await context.ProductMenuGroups.AddRangeAsync(pmglist);
        return await context.SaveChangesAsync() > 0;
    }

    /// <summary>
    /// Unlike MenuGroupAddAsync, this method has no null guard and does not deduplicate
    /// menuGroupIds.
    /// </summary>
    public async Task<bool> ProductAddAsync(int productId, int organizationId, int[] menuGroupIds, PrisarelContext context) {
        List<ProductMenuGroup> pmglist = new List<ProductMenuGroup>();
        var pmgs = await context.ProductMenuGroups.Where(x => x.ProductId == productId && x.OrganizationId == organizationId).ToListAsync();
        context.ProductMenuGroups.RemoveRange(pmgs);
        await context.SaveChangesAsync();
        foreach (var menuGroupId in menuGroupIds) {
            pmglist.Add(new ProductMenuGroup() {
                ProductId = productId,
                MenuGroupId = menuGroupId,
                OrganizationId = organizationId
            });
        }

        // Adding an empty list is allowed, but the second save then has nothing to write and
        // returns 0, so the result is false.
        await context.ProductMenuGroups.AddRangeAsync(pmglist);
        return await context.SaveChangesAsync() > 0;
    }

    #endregion
}
