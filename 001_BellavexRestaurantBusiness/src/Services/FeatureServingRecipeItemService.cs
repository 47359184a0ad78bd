/*
 * Manages recipe items (a material and a quantity under a feature serving recipe), with reads,
 * create, update, soft-delete toggling and bulk insert. Every query that reads items filters on
 * the item's material belonging to the caller's organization, so an item is only visible through
 * its material's owner. Each public method opens its own short-lived context from the factory,
 * except SubAddRangeActionAsync, which works inside a context the caller already holds. Reads
 * project entities to DTOs through the query schema, and writes that return a DTO re-read the row
 * through GetAsync.
 */
using AutoMapper.QueryableExtensions;
using Microsoft.EntityFrameworkCore;
using Serilog;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services
{
    public class FeatureServingRecipeItemService
    {
        /// <summary>
        /// Source of a fresh context for each call; contexts are disposed at the end of the method
        /// that created them.
        /// </summary>
        private readonly DbContextFactory _factory;
        /// <summary>
        /// Turns an entity query into DTO projections; GetAllSummaryAsync and GetAsync call it.
        /// </summary>
        private readonly FeatureServingRecipeItemQuery _querySchema;
        /// <summary>
        /// Runs the create and update validators before any write.
        /// </summary>
        private readonly ValidatorManager _validator;

        public FeatureServingRecipeItemService(DbContextFactory factory, FeatureServingRecipeItemQuery querySchema, ValidatorManager validator)
        {
            this._factory = factory;
            this._querySchema = querySchema;
            this._validator = validator;
        }

        /// <summary>
        /// Lists items of one recipe. prm.Deleted picks the set: true returns only soft-deleted
        /// rows, false only live ones, never both.
        /// </summary>
        public async Task<ServiceResult<List<FeatureServingRecipeItemDto>>> GetAllSummaryAsync(int organizationId, FeatureServingRecipeItemGetAllParams prm)
        {
            // A recipe id of 0 or -5 stops the call before any context is opened.
            if (prm.FeatureServingRecipeId <= 0)
            {
                ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.IncorrectId);
            }

            await using PrisarelContext context = _factory.CreateDbContext();

            ServiceResult<List<FeatureServingRecipeItemDto>> result = new ServiceResult<List<FeatureServingRecipeItemDto>>();
            IQueryable<FeatureServingRecipeItem> query = context
                .FeatureServingRecipeItems
                .Where(x => x.Material.OrganizationId == organizationId)
                .Where(x => x.Deleted == prm.Deleted && x.FeatureServingRecipeId == prm.FeatureServingRecipeId)
                .AsQueryable();

            // The filtered query runs in the database as a projection, so only DTO columns are
            // fetched.
            result.Data = await _querySchema
                .SelectSummary(query, 0)
                .ToListAsync();

            ProcessCheckManager.CheckGetAllError(result.Data);

            return result;
        }

        public async Task<ServiceResult<FeatureServingRecipeItemDto>> GetAsync(int organizationId, int id)
        {
            // The id is checked before a context is created, so a bad id costs no connection.
            ProcessCheckManager.CheckIdError(id);

            await using PrisarelContext context = _factory.CreateDbContext();

            ServiceResult<FeatureServingRecipeItemDto> result = new ServiceResult<FeatureServingRecipeItemDto>();
            // Soft-deleted rows are excluded, so an item removed by DeleteAsync reads as not found
            // here.
            IQueryable<FeatureServingRecipeItem> query = context
                .FeatureServingRecipeItems
                .Where(x => x.Material.OrganizationId == organizationId)
                .Where(x => x.Deleted == false && x.Id == id)
                .AsQueryable();

            result.Data = await _querySchema
                .SelectSummary(query, 0)
                .FirstOrDefaultAsync();

            ProcessCheckManager.CheckGetError(result.Data);

            return result;
        }

        /// <summary>
        /// Creates one item inside an explicit transaction, then returns the DTO as read back
        /// through GetAsync.
        /// </summary>
        public async Task<ServiceResult<FeatureServingRecipeItemDto>> AddAsync(int organizationId, FeatureServingRecipeItemCreateDto data)
        {
            await using PrisarelContext ctx = _factory.CreateDbContext();
            await using DbContextTransactionWrapper transactionWrapper = ctx.BeginTransactionWrapper();
            try
            {
                ServiceResult<FeatureServingRecipeItem> result =
                    await _AddActionAsync(ctx, organizationId, data);

                await transactionWrapper.CommitAsync();

                // GetAsync opens a new context and reads the row after the commit, so the returned
                // DTO is the stored state rather than the in-memory entity.
                return await GetAsync(organizationId, result.Data.Id);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Can not create feature recipe item");

                // Any failure inside the block, including validation, rolls back before the
                // exception is rethrown to the caller.
                await transactionWrapper.RollbackAsync();

                throw;
            }
        }

        /// <summary>
        /// Insert step shared by AddAsync; it needs the caller's context so the insert joins that
        /// context's transaction.
        /// </summary>
        private async Task<ServiceResult<FeatureServingRecipeItem>> _AddActionAsync(PrisarelContext ctx,
            int organizationId,
            FeatureServingRecipeItemCreateDto data)
        {
            ProcessCheckManager.CheckContextError(ctx);
            ProcessCheckManager.CheckOrganizationIdError(organizationId);

            ServiceResult<FeatureServingRecipeItem> result = new ServiceResult<FeatureServingRecipeItem>();
            FeatureServingRecipeItem featureServingRecipeItem = new FeatureServingRecipeItem();

            ProcessCheckManager.CheckValidation(_validator.Validate<FeatureServingRecipeItemCreateValidator>(data));

            // The material must exist in the same organization; otherwise an item could point at
            // another organization's material and fall outside later reads.
            ProcessCheckManager.RaiseConditionalError(
                await ctx.Materials.AnyAsync(x => x.Id == data.MaterialId && x.OrganizationId == organizationId) == false, ErrorTypeEnum.MaterialNotFound);

            featureServingRecipeItem.FeatureServingRecipeId = data.FeatureServingRecipeId;
            featureServingRecipeItem.MaterialId = data.MaterialId;
            featureServingRecipeItem.Quantity = data.Quantity;
            // Both stamps read the clock separately, in local time, so they may differ by a few
            // ticks.
            featureServingRecipeItem.CreateDate = DateTime.Now;
            featureServingRecipeItem.UpdateDate = DateTime.Now;
            featureServingRecipeItem.Deleted = false;

            // The helper's return is only used for the save check below.
            result.Data = await ctx.AddAsyncExt(featureServingRecipeItem);

            ProcessCheckManager.CheckSaveError(result.Data);
            // The local entity replaces the helper's return so AddAsync reads the new Id from the
            // entity itself.
            result.Data = featureServingRecipeItem;

            return result;
        }

        /// <summary>
        /// Bulk insert for items of one recipe, using the caller's context so the rows share
        /// whatever transaction that caller has open. Unlike _AddActionAsync, it runs no validator
        /// and no material lookup.
        /// </summary>
        public async Task SubAddRangeActionAsync(
            PrisarelContext ctx,
            int featureServingRecipeId,
            List<FeatureServingRecipeItemSubCreateDto> data)
        {
            ProcessCheckManager.CheckContextError(ctx);

            List<FeatureServingRecipeItem> temps = new List<FeatureServingRecipeItem>();
            // Each entry becomes one new live item with the given recipe id; its other fields come
            // from the entry.
            foreach (FeatureServingRecipeItemSubCreateDto sub in data)
            {
                temps.Add(new FeatureServingRecipeItem
                {
                    FeatureServingRecipeId = featureServingRecipeId,
                    MaterialId = sub.MaterialId,
                    Quantity = sub.Quantity,
                    CreateDate = DateTime.Now,
                    UpdateDate = DateTime.Now,
                    Deleted = false,
                });
            }

            // All items are passed in one call, so the save check covers the batch as a whole.
            ProcessCheckManager.CheckSaveError(await ctx.AddRangeAsyncExt<FeatureServingRecipeItem>(temps));
        }

        public async Task<ServiceResult<FeatureServingRecipeItemDto>> UpdateAsync(int id, int organizationId, FeatureServingRecipeItemUpdateDto data)
        {
            ProcessCheckManager.CheckIdError(id);
            ProcessCheckManager.CheckOrganizationIdError(organizationId);

            await using PrisarelContext context = _factory.CreateDbContext();

            ServiceResult<FeatureServingRecipeItem> result = new ServiceResult<FeatureServingRecipeItem>();

            // Only live items in the organization can be updated; a soft-deleted item must be
            // restored through PatchAsync first.
            FeatureServingRecipeItem featureServingRecipeItem = await context
                .FeatureServingRecipeItems
                .Where(x => x.Material.OrganizationId == organizationId)
                .Where(x => x.Id == id && x.Deleted == false)
                .FirstOrDefaultAsync();

            // The lookup is checked before the input is validated, so a missing item is reported
            // ahead of invalid data.
            ProcessCheckManager.CheckGetError(featureServingRecipeItem, ErrorTypeEnum.UserNotFound);
            ProcessCheckManager.CheckValidation(_validator.Validate<FeatureServingRecipeItemUpdateValidator>(data));

            ProcessCheckManager.RaiseConditionalError(
                await context.Materials.AnyAsync(x => x.Id == data.MaterialId && x.OrganizationId == organizationId) == false, ErrorTypeEnum.MaterialNotFound);

            // The recipe link and CreateDate are left unchanged; only the material, quantity and
            // update stamp change.
            featureServingRecipeItem.MaterialId = data.MaterialId;
            featureServingRecipeItem.Quantity = data.Quantity;
            featureServingRecipeItem.UpdateDate = DateTime.Now;

            result.Data = await context.UpdateAsyncExt(featureServingRecipeItem);

            ProcessCheckManager.CheckUpdateError(result.Data);

            // Returns the DTO as re-read in a fresh context after the update.
            return await GetAsync(organizationId, featureServingRecipeItem.Id);
        }

        /// <summary>
        /// Partial update limited to the Deleted flag; it returns the entity rather than a DTO.
        /// </summary>
        public async Task<ServiceResult<FeatureServingRecipeItem>> PatchAsync(int id, int organizationId, FeatureServingRecipeItemPatchDto prm)
        {
            ProcessCheckManager.CheckIdError(id);
            ProcessCheckManager.CheckOrganizationIdError(organizationId);

            await using PrisarelContext context = _factory.CreateDbContext();

            ServiceResult<FeatureServingRecipeItem> result = new ServiceResult<FeatureServingRecipeItem>();

            // No Deleted filter here, so a soft-deleted item can be found and restored with
            // Deleted = false.
            FeatureServingRecipeItem featureServingRecipeItem = await context
                .FeatureServingRecipeItems
                .Where(x => x.Material.OrganizationId == organizationId)
                .Where(x => x.Id == id)
                .FirstOrDefaultAsync();

            ProcessCheckManager.CheckGetError(featureServingRecipeItem);

            // When Deleted is null, nothing changes and the update stamp stays as it was, yet the
            // entity is still passed to the update helper below.
            if (prm.Deleted.HasValue)
            {
                featureServingRecipeItem.Deleted = prm.Deleted.Value;
                featureServingRecipeItem.UpdateDate = DateTime.Now;
            }

            result.Data = await context.UpdateAndLogChangesAsync(featureServingRecipeItem);

            ProcessCheckManager.CheckUpdateError(result.Data);

            return result;
        }

        /// <summary>
        /// Soft-deletes one live item of the organization. The result is returned with Data left
        /// unset.
        /// </summary>
        public async Task<ServiceResult<FeatureServingRecipeItem>> DeleteAsync(int id, int organizationId)
        {
            ProcessCheckManager.CheckIdError(id);

            await using PrisarelContext context = _factory.CreateDbContext();

            ServiceResult<FeatureServingRecipeItem> result = new ServiceResult<FeatureServingRecipeItem>();

            // Already-deleted items are not matched, so deleting twice reaches CheckGetError with
            // null instead of deleting again.
            FeatureServingRecipeItem featureServingRecipeItem = await context
                .FeatureServingRecipeItems
                .Where(x => x.Material.OrganizationId == organizationId)
                .Where(x => x.Id == id && x.Deleted == false)
                .FirstOrDefaultAsync();

            ProcessCheckManager.CheckGetError(featureServingRecipeItem);
            ProcessCheckManager.CheckDeleteError(await context.SoftDeleteAsync(featureServingRecipeItem));

            return result;
        }
    }
}
