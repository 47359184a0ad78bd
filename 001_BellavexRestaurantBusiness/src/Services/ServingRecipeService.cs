/*
 * Reads and writes serving recipes for one organization. Each public method opens its own context
 * from the factory and disposes it on return. Reads filter by organization, id or serving, and the
 * deleted flag, then project rows through the query schema into DTOs. Creation runs in one
 * transaction on one context, so the recipe row and the items saved by the item service commit or
 * roll back together; the saved recipe is then reloaded by id. Update, patch and delete first load
 * the row by id and organization, pass it to the not-found check, and then write through the
 * context's extension methods.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Serilog;
using Bellavex.Restaurant.Entity.Core;
using ExceptionHandler = Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services
{
    public class ServingRecipeService
    {
        /// <summary>
        /// A new context is created for each call, so no context is kept between methods.
        /// </summary>
        private readonly DbContextFactory _factory;
        private readonly ServingRecipeQuery _querySchema;
        /// <summary>
        /// Saves a new recipe's items on the caller's context, which puts them inside the same
        /// transaction as the recipe.
        /// </summary>
        private readonly ServingRecipeItemService _servingRecipeItemService;

        private readonly ValidatorManager _validator;
        public ServingRecipeService(DbContextFactory factory, ServingRecipeQuery querySchema, ValidatorManager validator, ServingRecipeItemService servingRecipeItemService)
        {
            _factory = factory;
            _querySchema = querySchema;
            _validator = validator;
            _servingRecipeItemService = servingRecipeItemService;
        }

        /// <summary>
        /// Lists recipes of one serving in an organization. prm.Deleted chooses between live and
        /// soft-deleted rows.
        /// </summary>
        public async Task<ServiceResult<List<ServingRecipeDto>>> GetAllSummaryAsync(int organizationId,
            ServingRecipeGetAllParams prm)
        {
            // A serving id of zero or below goes to ThrowCustomException before any context is
            // opened.
            if (prm.ServingId <= 0)
            {
                ExceptionHandler.ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.ServingIdQueryError);

            }
            await using PrisarelContext context = _factory.CreateDbContext();
            var result = new ServiceResult<List<ServingRecipeDto>>();
            var queryable = context
                .ServingRecipes
                .Where(x => x.Deleted == prm.Deleted)
                .Where(x => x.OrganizationId == organizationId)
                .Where(x => x.ServingId == prm.ServingId);
            // A null or empty Search skips the name filter, so every recipe of the serving is
            // listed.
            if (!string.IsNullOrEmpty(prm.Search))
            {
                queryable = queryable.Where(x => x.Name.Contains(prm.Search));
            }
            result.Data = await _querySchema.SelectSummary(queryable)
                .ToListAsync();
            // The fetched list, which may be empty, is passed to CheckGetAllError with the
            // not-found error type.
            ExceptionHandler.ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.ServingRecipeNotFound);
            return result;
        }

        /// <summary>
        /// A soft-deleted row or a row from another organization makes FirstOrDefaultAsync return
        /// null, and that null is then passed to CheckGetError.
        /// </summary>
        public async Task<ServiceResult<ServingRecipeDto>> GetAsync(int organizationId, int id)
        {
            ExceptionHandler.ProcessCheckManager.CheckIdError(id);
            await using PrisarelContext context = _factory.CreateDbContext();
            var result = new ServiceResult<ServingRecipeDto>();
            var queryable = context
                .ServingRecipes
                .Where(x => x.Deleted == false)
                .Where(x => x.Id == id)
                .Where(x => x.OrganizationId == organizationId);
            result.Data = await _querySchema.SelectSummary(queryable)
                .FirstOrDefaultAsync();
            ExceptionHandler.ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.ServingRecipeNotFound);
            return result;
        }


        public async Task<ServiceResult<ServingRecipeDto>> AddAsync(int organizationId, ServingRecipeCreateDto data)
        {
            await using PrisarelContext context = _factory.CreateDbContext();
            // The transaction covers both _AddAsync and the item save, so a failure in either is
            // rolled back before the exception is rethrown.
            var tx = context.BeginTransactionWrapper();
            ServiceResult<ServingRecipe> result;
            try
            {

                result = await _AddAsync(organizationId, data, context);
                await tx.CommitAsync();
            }
            catch (Exception e)
            {
                Log.Error(e, "Can not create serving recipe");
                await tx.RollbackAsync();
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }

            // The reload runs after commit on a separate context and returns the DTO projection
            // instead of the saved entity.
            return  await GetAsync(organizationId, result.Data.Id);
        }

        /// <summary>
        /// Builds a new recipe and saves it on the caller's context. The id assigned by that save
        /// becomes the parent id for the items.
        /// </summary>
        private async Task<ServiceResult<ServingRecipe>> _AddAsync(int organizationId, ServingRecipeCreateDto data, PrisarelContext ctx = null)
        {

            ExceptionHandler.ProcessCheckManager.CheckContextError(ctx);
            ExceptionHandler.ProcessCheckManager.CheckOrganizationIdError(organizationId);
            var result = new ServiceResult<ServingRecipe>();

            var entity = new ServingRecipe();

            // The DTO is validated after the context and organization checks and before any field
            // is copied.
            ExceptionHandler.ProcessCheckManager.CheckValidation(_validator.Validate<ServingRecipeCreateValidator>(data));
            entity.Name = data.Name;
            entity.ServingId = data.ServingId;
            // Both dates start as the same local time.
            entity.CreateDate = DateTime.Now;
            entity.UpdateDate = DateTime.Now;
            entity.Deleted = false;
            entity.OrganizationId = organizationId;


            result.Data = await ctx.AddAsyncExt(entity);
            ExceptionHandler.ProcessCheckManager.CheckSaveError(result.Data);
            // Items are added only after the recipe is saved, because they need entity.Id.
            await _servingRecipeItemService.SubAddRangeActionAsync(ctx, entity.Id, data.Items);
            return result;
        }

        /// <summary>
        /// Only Name and UpdateDate change here; ServingId and the items keep their stored values.
        /// </summary>
        public async Task<ServiceResult<ServingRecipeDto>> UpdateAsync(int id, int organizationId, ServingRecipeUpdateDto data)
        {

            ExceptionHandler.ProcessCheckManager.CheckIdError(id);
            ExceptionHandler.ProcessCheckManager.CheckOrganizationIdError(organizationId);
            await using PrisarelContext context = _factory.CreateDbContext();
            var result = new ServiceResult<ServingRecipe>();
            ServingRecipe entity = await context
                .ServingRecipes
                .Where(x => x.Id == id && x.Deleted == false && x.OrganizationId == organizationId)
                .FirstOrDefaultAsync();
            ExceptionHandler.ProcessCheckManager.CheckGetError(entity, ErrorTypeEnum.ServingRecipeNotFound);
            entity.Name = data.Name;
            entity.UpdateDate = DateTime.Now;
            result.Data = await context.UpdateAsyncExt(entity);
            ExceptionHandler.ProcessCheckManager.CheckUpdateError(result.Data);
            // Reloads through GetAsync, so the caller gets the same DTO shape as a plain get.
            return await GetAsync(organizationId, entity.Id);
        }

        /// <summary>
        /// This lookup does not filter on Deleted, so a soft-deleted recipe can be found and
        /// restored by setting Deleted to false.
        /// </summary>
        public async Task<ServiceResult<ServingRecipe>> PatchAsync(int id, int organizationId,
            ServingRecipePatchDto prm)
        {

            ExceptionHandler.ProcessCheckManager.CheckIdError(id);
            ExceptionHandler.ProcessCheckManager.CheckOrganizationIdError(organizationId);
            using PrisarelContext context = _factory.CreateDbContext();
            var result = new ServiceResult<ServingRecipe>();

            var entity = await context
                .ServingRecipes
                .Where(x => x.Id == id && x.OrganizationId == organizationId)
                .FirstOrDefaultAsync();
            ExceptionHandler.ProcessCheckManager.CheckGetError(entity, ErrorTypeEnum.ServingRecipeNotFound);

            // When Deleted is null no field changes, but the entity still goes through
            // UpdateAndLogChangesAsync.
            if (prm.Deleted.HasValue)
            {
                entity.Deleted = prm.Deleted.Value;
                entity.UpdateDate = DateTime.Now;
            }

            result.Data = await context.UpdateAndLogChangesAsync(entity);
            ExceptionHandler.ProcessCheckManager.CheckUpdateError(result.Data);
            return result;
        }

        /// <summary>
        /// Soft-deletes one live recipe that belongs to the organization.
        /// </summary>
        public async Task<ServiceResult<ServingRecipe>> DeleteAsync(int id, int organizationId)
        {
            ExceptionHandler.ProcessCheckManager.CheckIdError(id);
            await using PrisarelContext context = _factory.CreateDbContext();
            var result = new ServiceResult<ServingRecipe>();

            var entity = await context
                .ServingRecipes
                .Where(x => x.Id == id)
                .Where(x => x.Deleted == false)
                .Where(x => x.OrganizationId == organizationId)
                .FirstOrDefaultAsync();
            ExceptionHandler.ProcessCheckManager.CheckGetError(entity, ErrorTypeEnum.ServingRecipeNotFound);

            // The value returned by SoftDeleteAsync is passed to CheckDeleteError.
            ExceptionHandler.ProcessCheckManager.CheckDeleteError(await context.SoftDeleteAsync(entity));

            // Data is never set on this result, so callers learn only whether the checks passed.
            return result;
        }
    }

}
