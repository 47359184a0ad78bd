/*
 * Reads and writes feature serving recipes for one organization. Each public method opens a new
 * database context from the factory and disposes it when the method ends. Every query is limited
 * to the given organization id. Reads are shaped by the query schema's SelectSummary, writes go
 * through the context's extension methods, and checks are passed to ProcessCheckManager. AddAsync
 * is the only method that opens a transaction, because it saves a recipe together with its items
 * through the item service on the same context. Add and Update return a fresh summary read through
 * GetAsync; Patch and Delete return entity-level results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Serilog;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Data;
using ExceptionHandler = Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services
{
    /// <summary>
    /// FeatureServingRecipe bilen ishlemek ucin yazylan class-dyr
    /// </summary>
    public class FeatureServingRecipeService
    {
        /// <summary>
        /// A new context is created per call, so tracked entities are never shared between calls.
        /// </summary>
        private readonly DbContextFactory _factory;
        /// <summary>
        /// Supplies the DTO projection used by both read methods.
        /// </summary>
        private readonly FeatureServingRecipeQuery _querySchema;
        /// <summary>
        /// Saves recipe items inside the caller's context and transaction while a recipe is being
        /// added.
        /// </summary>
        private readonly FeatureServingRecipeItemService _featureServingRecipeItemService;
        private readonly ValidatorManager _validator;

        public FeatureServingRecipeService(DbContextFactory factory,
            FeatureServingRecipeQuery querySchema,
            ValidatorManager validator,
            FeatureServingRecipeItemService featureServingRecipeItemService)
        {
            _factory = factory;
            _querySchema = querySchema;
            _validator = validator;
            _featureServingRecipeItemService = featureServingRecipeItemService;
        }

        /// <summary>
        /// Record-lary serving boyunca summary shekilinde getiryar
        /// </summary>
        /// <param name="organizationId">Organizasyon id-si</param>
        /// <param name="prm">Filter parametrleri</param>
        /// <returns></returns>
        public async Task<ServiceResult<List<FeatureServingRecipeDto>>> GetAllSummaryAsync(int organizationId, FeatureServingRecipeGetAllParams prm)
        {
            // Recipes are always listed per serving, so a zero or negative serving id is rejected
            // before any context is opened.
            if (prm.ServingId <= 0)
            {
                ExceptionHandler.ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.ServingIdQueryError);
            }

            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<List<FeatureServingRecipeDto>>();

            // Deleted is matched to the parameter rather than fixed to false, so the same call can
            // list either live or soft-deleted recipes of this organization and serving.
            var query = context.FeatureServingRecipes.Where(x => x.Deleted == prm.Deleted)
                .Where(x => x.OrganizationId == organizationId)
                .Where(x => x.ServingId == prm.ServingId);

            // A null or empty search adds no name filter.
            if (!string.IsNullOrEmpty(prm.Search))
            {
                query = query.Where(x => x.Name.Contains(prm.Search));
            }

            var data = _querySchema.SelectSummary(query);
            result.Data = await data.ToListAsync();

            ExceptionHandler.ProcessCheckManager.CheckGetAllError(result.Data);

            return result;
        }

        /// <summary>
        /// Record-y getirer
        /// </summary>
        /// <param name="organizationId">Organizasyon id-si</param>
        /// <param name="id">FeatureServingRecipe id-si</param>
        /// <returns></returns>
        public async Task<ServiceResult<FeatureServingRecipeDto>> GetAsync(int organizationId, int id)
        {
            // The id is checked before any context is opened.
            ExceptionHandler.ProcessCheckManager.CheckIdError(id);

            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<FeatureServingRecipeDto>();

            // Soft-deleted recipes and recipes of other organizations are filtered out. Asking for
            // one of them returns no row, so a null DTO reaches CheckGetError.
            var query = context.FeatureServingRecipes.Where(x => !x.Deleted)
                .Where(x => x.Id == id)
                .Where(x => x.OrganizationId == organizationId);

            var data = _querySchema.SelectSummary(query);
            result.Data = await data.FirstOrDefaultAsync();

            ExceptionHandler.ProcessCheckManager.CheckGetError(result.Data);

            return result;
        }

        /// <summary>
        /// FeatureServingRecipe-y doredyar
        /// </summary>
        /// <param name="organizationId">Organizasyon id-si</param>
        /// <param name="data">FeatureServingRecipe yzmak ucin gerek data</param>
        /// <returns></returns>
        public async Task<ServiceResult<FeatureServingRecipeDto>> AddAsync(int organizationId, FeatureServingRecipeCreateDto data)
        {
            await using var ctx = _factory.CreateDbContext();
            // One transaction covers the recipe row and all of its items, so a failure while
            // saving any item rolls the recipe back as well.
            var tx = ctx.BeginTransactionWrapper();
            try
            {
                // Runs on the same context as the transaction; the new entity's Id is available
                // once this call returns.
                var newData = await _AddActionAsync(ctx, organizationId, data);
                await tx.CommitAsync();

                // The re-read runs after the commit on a separate context, so it sees the
                // committed rows, and it returns the summary DTO rather than the entity.
                return await GetAsync(organizationId, newData.Data.Id);
            }
            catch (Exception e)
            {
                // Logs the error, rolls back, then rethrows the original exception so the caller
                // still sees the failure.
                Log.Error(e, "Can not create feature serving recipe");
                await tx.RollbackAsync();
                throw;
            }
        }

        /// <summary>
        /// Does the create work without committing, because the caller owns the context and the
        /// transaction. The input is validated after the context and organization checks but before
        /// any field is copied onto the entity.
        /// </summary>
        private async Task<ServiceResult<FeatureServingRecipe>> _AddActionAsync(PrisarelContext ctx, int organizationId, FeatureServingRecipeCreateDto data)
        {
            ExceptionHandler.ProcessCheckManager.CheckContextError(ctx);
            ExceptionHandler.ProcessCheckManager.CheckOrganizationIdError(organizationId);

            var result = new ServiceResult<FeatureServingRecipe>();

            var item = new FeatureServingRecipe();

            ExceptionHandler.ProcessCheckManager.CheckValidation(_validator.Validate<FeatureServingRecipeCreateValidator>(data));

            item.Name = data.Name;
            item.ServingId = data.ServingId;
            item.FeatureId = data.FeatureId;
            // Both timestamps use local time and start out equal on a new row.
            item.CreateDate = DateTime.Now;
            item.UpdateDate = DateTime.Now;
            item.Deleted = false;
            item.OrganizationId = organizationId;

            // item.Id is read below when the child item rows are added, so this call has to run
            // before them.
            result.Data = await ctx.AddAsyncExt(item);

            ExceptionHandler.ProcessCheckManager.CheckSaveError(result.Data);

            /************************* FeatureServingRecipeItem *****************************/

            await _featureServingRecipeItemService.SubAddRangeActionAsync(ctx, item.Id, data.Items);

            /************************* End of FeatureServingRecipeItem *****************************/

            return result;
        }

        /// <summary>
        /// FeatureServingRecipe yangyartmak ucin
        /// </summary>
        /// <param name="id">FeatureServingRecipe id-si</param>
        /// <param name="organizationId">Record-y dshrip oturan organization-y id-de ayrym bolmaly</param>
        /// <param name="data">FeatureServingRecipe yangyartmak ucin gerek data</param>
        /// <returns></returns>
        public async Task<ServiceResult<FeatureServingRecipeDto>> UpdateAsync(int id, int organizationId, FeatureServingRecipeUpdateDto data)
        {
            ExceptionHandler.ProcessCheckManager.CheckIdError(id);
            ExceptionHandler.ProcessCheckManager.CheckOrganizationIdError(organizationId);

            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<FeatureServingRecipe>();

            // Only a live recipe owned by this organization can be found. Only Name and UpdateDate
            // change; ServingId and FeatureId keep the values set when the recipe was created.
            var entity = await context.FeatureServingRecipes.Where(x => x.Id == id)
                .Where(x => !x.Deleted)
                .Where(x => x.OrganizationId == organizationId)
                .FirstOrDefaultAsync();

            ExceptionHandler.ProcessCheckManager.CheckGetError(entity);

            entity!.Name = data.Name;
            entity.UpdateDate = DateTime.Now;

            result.Data = await context.UpdateAsyncExt(entity);
            ExceptionHandler.ProcessCheckManager.CheckUpdateError(result.Data);

            // Returns a summary DTO re-read on a new context.
            return await GetAsync(organizationId, entity.Id);
        }

        /// <summary>
        /// FeatureServingRecipe-y bolekleyin yangyartmak ucin
        /// </summary>
        /// <param name="id">FeatureServingRecipe id-si</param>
        /// <param name="organizationId">Record-y dshrip oturan organization-y id-de ayrym bolmaly</param>
        /// <param name="prm">FeatureServingRecipe yangyartmak ucin gerek data</param>
        /// <returns></returns>
        public async Task<ServiceResult<FeatureServingRecipe>> PatchAsync(int id, int organizationId, FeatureServingRecipePatchDto prm)
        {
            ExceptionHandler.ProcessCheckManager.CheckIdError(id);
            ExceptionHandler.ProcessCheckManager.CheckOrganizationIdError(organizationId);

            await using var context = _factory.CreateDbContext();

            var result = new ServiceResult<FeatureServingRecipe>();

            // Unlike the Update and Delete lookups, this one does not exclude soft-deleted rows,
            // so setting Deleted to false through a patch brings a deleted recipe back.
            var entity = await context.FeatureServingRecipes.Where(x => x.Id == id)
                .Where(x => x.OrganizationId == organizationId)
                .FirstOrDefaultAsync();

            ExceptionHandler.ProcessCheckManager.CheckGetError(entity);

            // A null Deleted leaves the entity unchanged, and the save below still runs.
            if (prm.Deleted != null)
            {
                entity!.Deleted = prm.Deleted.Value;
                entity.UpdateDate = DateTime.Now;
            }

            // Saves through the change-logging update helper rather than UpdateAsyncExt.
            result.Data = await context.UpdateAndLogChangesAsync(entity);
            ExceptionHandler.ProcessCheckManager.CheckUpdateError(result.Data);

            return result;
        }

        /// <summary>
        /// FeatureServingRecipe pozmak ucin
        /// </summary>
        /// <param name="id">FeatureServingRecipe id-si</param>
        /// <param name="organizationId">Record-y dshrip oturan organization-y id-de ayrym bolmaly</param>
        /// <returns></returns>
        public async Task<ServiceResult<FeatureServingRecipe>> DeleteAsync(int id, int organizationId)
        {
            ExceptionHandler.ProcessCheckManager.CheckIdError(id);

            await using var context = _factory.CreateDbContext();
            var result = new ServiceResult<FeatureServingRecipe>();

            // Only live recipes of the organization can be deleted, so an id that is already
            // deleted is not found.
            var entity = await context.FeatureServingRecipes.Where(x => x.Id == id)
                .Where(x => !x.Deleted)
                .Where(x => x.OrganizationId == organizationId)
                .FirstOrDefaultAsync();

            ExceptionHandler.ProcessCheckManager.CheckGetError(entity);

            // The outcome of the context's soft-delete helper is checked before the method
            // returns.
            var deleteResult = await context.SoftDeleteAsync(entity);
            ExceptionHandler.ProcessCheckManager.CheckDeleteError(deleteResult);

            return result;
        }
    }
}
