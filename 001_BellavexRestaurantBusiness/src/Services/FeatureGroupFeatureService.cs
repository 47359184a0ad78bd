/*
 * Creates and replaces the link rows between features and feature groups in the passed-in context,
 * from either side. The add methods insert one link per id and return whether the save wrote
 * anything. The update methods delete every link for the fixed id and save, then insert the new
 * set and save again, so the replacement takes two separate saves. Each method commits its own
 * changes.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services;

public class FeatureGroupFeatureService
{
    public async Task<bool> FeatureAddAsync(int featureId, int[] featureGroupIds, PrisarelContext context)
    {
        List<FeatureGroupFeature> featureGroupFeatures = new();
        foreach (int featureGroupId in featureGroupIds)
        {
            featureGroupFeatures.Add(new FeatureGroupFeature
            {
                FeatureId = featureId,
                FeatureGroupId = featureGroupId
            });
        }
        await context.FeatureGroupFeatures.AddRangeAsync(featureGroupFeatures);
        // SaveChangesAsync returns the number of rows written, so an empty featureGroupIds array
        // adds nothing and gives false.
        return await context.SaveChangesAsync() > 0;
    }

    public async Task<bool> FeatureGroupAddAsync(int featureGroupId, int[] featureIds, PrisarelContext context)
    {
        var featureGroupFeatures = featureIds.Select(id => new FeatureGroupFeature { FeatureId = id, FeatureGroupId = featureGroupId }).ToList();
        await context.FeatureGroupFeatures.AddRangeAsync(featureGroupFeatures);
        return await context.SaveChangesAsync() > 0;
    }

    public async Task<bool> FeatureUpdateAsync(int featureId, int[] featureGroupIds, PrisarelContext context)
    {
        // The rows are read untracked; RemoveRange then attaches them and marks them Deleted.
        List<FeatureGroupFeature> existingFeatureGroupFeatures = await context.FeatureGroupFeatures.Where(x => x.FeatureId == featureId).AsNoTracking().ToListAsync();
        context.FeatureGroupFeatures.RemoveRange(existingFeatureGroupFeatures);
        // This save commits the deletions and stops tracking the removed rows before the new set
        // is added.
        await context.SaveChangesAsync();

        // An empty or missing list means "clear all links"; the method reports true even when there was
        // nothing to delete.
        if (featureGroupIds is not { Length: > 0 })
        {
            return true;
        }

        // For example, featureId 5 with ids [2, 3] produces links (5, 2) and (5, 3).
        List<FeatureGroupFeature> featureGroupFeatures = featureGroupIds.Select(id => new FeatureGroupFeature { FeatureId = featureId, FeatureGroupId = id }).ToList();
        await context.FeatureGroupFeatures.AddRangeAsync(featureGroupFeatures);
        return await context.SaveChangesAsync() > 0;
    }

    public async Task<bool> FeatureGroupUpdateAsync(int featureGroupId, int[] featureIds, PrisarelContext context)
    {
        List<FeatureGroupFeature> existingFeatureGroupFeatures = await context.FeatureGroupFeatures.Where(x => x.FeatureGroupId == featureGroupId).AsNoTracking().ToListAsync();
        context.FeatureGroupFeatures.RemoveRange(existingFeatureGroupFeatures);
        await context.SaveChangesAsync();

        // This follows the same empty-list rule as FeatureUpdateAsync.
        if (featureIds is not { Length: > 0 })
        {
            return true;
        }

        var featureGroupFeatures = featureIds.Select(id => new FeatureGroupFeature { FeatureId = id, FeatureGroupId = featureGroupId }).ToList();
        await context.FeatureGroupFeatures.AddRangeAsync(featureGroupFeatures);
        return await context.SaveChangesAsync() > 0;
    }
}
