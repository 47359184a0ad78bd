/*
 * Replaces or adds a product's feature-group link rows through the caller's EF Core context,
 * committing with SaveChangesAsync and reporting success as whether any row changed.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business;

public class ProductFeatureGroupService {
    #region Update

    public async Task<bool> ProductUpdateAsync(int productId, int organizationId, int[] featureGroupIds, Data.PrisarelContext context) {
        // Deletes every link for the product, matching on product id only, then re-adds one per
        // distinct id; both are saved together, so with no old links and no ids the result is
        // false.
        var pfgs = await context.ProductFeatureGroups.Where(x => x.ProductId == productId).ToListAsync();
        context.ProductFeatureGroups.RemoveRange(pfgs);

        var newPfgs = featureGroupIds.Distinct().Select(id => new ProductFeatureGroup() {
            ProductId = productId,
            FeatureGroupId = id
        }).ToList();
        if (newPfgs.Count > 0) {
            await context.ProductFeatureGroups.AddRangeAsync(newPfgs);
        }

        return await context.SaveChangesAsync() > 0;
    }

    #endregion

    #region Insert

    /// <summary>
    /// Adds links without removing existing ones or filtering repeats, so a repeated id yields
    /// duplicate rows.
    /// </summary>
    public async Task<bool> ProductAddAsync(int productId, int organizationId, int[] featureGroupIds, Data.PrisarelContext context) {
        List<ProductFeatureGroup> list = new List<ProductFeatureGroup>();
        foreach (var featureGroupId in featureGroupIds) {
            list.Add(new ProductFeatureGroup() {
                ProductId = productId,
                FeatureGroupId = featureGroupId
            });
        }

        await context.ProductFeatureGroups.AddRangeAsync(list);
        return await context.SaveChangesAsync() > 0;
    }

    #endregion
}
