/*
 * Handles create, read, update, patch and soft delete of serving recipe items, scoped to an
 * organization through the chain item, serving recipe, serving, product, OrganizationId. Each
 * public method opens its own context from the factory and disposes it on return. Reads are
 * projected into DTOs by the query schema's SelectSummary. AddAsync runs _AddAsync inside a
 * transaction, and both AddAsync and UpdateAsync finish by calling GetAsync, which returns the DTO
 * through a fresh context. SubAddRangeActionAsync instead writes through a context the caller
 * passes in.
 */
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


namespace Bellavex.Restaurant.Business.Services;

public class ServingRecipeItemService
{
    private readonly ServingRecipeItemQuery _querySchema;
    private readonly DbContextFactory _factory;
    private readonly ValidatorManager _validator;

    public ServingRecipeItemService(DbContextFactory factory, ServingRecipeItemQuery querySchema, ValidatorManager validator)
    {
        _factory = factory;
        _querySchema = querySchema;
        _validator = validator;
    }

    public async Task<ServiceResult<List<ServingRecipeItemDto>>> GetAllSummaryAsync(int organizationId, ServingRecipeItemGetAllParams prm)
    {
        // A recipe id of zero or below is rejected before any context is opened.
        if (prm.ServingRecipeId <= 0)
        {
            ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.ServingRecipeIdQueryError);
        }

        await using PrisarelContext context = _factory.CreateDbContext();
        ServiceResult<List<ServingRecipeItemDto>> result = new();

        // The Deleted filter follows prm.Deleted, so passing true lists soft-deleted items instead
        // of live ones. The organization filter walks the navigations, which EF translates into
        // joins; the null-forgiving operators only quiet nullable warnings inside the expression.
        var query = context.ServingRecipeItems
            .Where(x => x.Deleted == prm.Deleted)
            .Where(x => x.ServingRecipeId == prm.ServingRecipeId)
            .Where(x => x.ServingRecipe!.Serving!.Product!.OrganizationId == organizationId);
            
        var q = _querySchema.SelectSummary(query);
        result.Data = await q.ToListAsync();
        // An empty list is handed to CheckGetAllError with the not-found code, so how no rows is
        // treated is decided there.
        ProcessCheckManager.CheckGetAllError(result.Data, ErrorTypeEnum.ServingRecipeItemNotFound);
        return result;
    }

    public async Task<ServiceResult<ServingRecipeItemDto?>> GetAsync(int organizationId, int id)
    {
        ProcessCheckManager.CheckIdError(id);

        await using PrisarelContext context = _factory.CreateDbContext();
        ServiceResult<ServingRecipeItemDto?> result = new();

        var query = context.ServingRecipeItems
            .Where(x => x.Deleted == false)
            .Where(x => x.Id == id)
            .Where(x => x.ServingRecipe!.Serving!.Product!.OrganizationId == organizationId);

        var q = _querySchema.SelectSummary(query);
        result.Data = await q.FirstOrDefaultAsync();
        ProcessCheckManager.CheckGetError(result.Data, ErrorTypeEnum.ServingRecipeItemNotFound);
        return result;
    }

    public async Task<ServiceResult<ServingRecipeItemDto>> AddAsync(int organizationId, ServingRecipeItemCreateDto data)
    {
        await using var context = _factory.CreateDbContext();
        // The transaction belongs to this context, and _AddAsync is given the same context, so its
        // save is part of the transaction.
        var tx = context.BeginTransactionWrapper();
        try
        {
            var result = await _AddAsync(organizationId, data, context);
            await tx.CommitAsync();
            // GetAsync opens its own context after the commit and looks the item up by the Id the
            // save assigned.
            return await GetAsync(organizationId, result.Data.Id);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "Can not create serving recipe item");
            // The rollback runs before the rethrow, and the original exception reaches the caller
            // unchanged.
            await tx.RollbackAsync();
            throw;
        }
    }

    private async Task<ServiceResult<ServingRecipeItem>> _AddAsync(int organizationId, ServingRecipeItemCreateDto data, PrisarelContext? context = null)
    {
        // The context parameter is optional in the signature but checked here before any use.
        ProcessCheckManager.CheckContextError(context);
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        ServiceResult<ServingRecipeItem> result = new();
        ServingRecipeItem entity = new();

        ProcessCheckManager.CheckValidation(_validator.Validate<ServingRecipeItemCreateValidator>(data));

        // The recipe must belong to the caller's organization before the item is built, so an item
        // cannot be attached to another organization's recipe.
        var recipeOwned = await context!.Set<ServingRecipe>()
            .Where(x => x.Id == data.ServingRecipeId)
            .Where(x => x.Serving!.Product!.OrganizationId == organizationId)
            .AnyAsync();
        if (!recipeOwned)
        {
            ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.ServingRecipeNotFound);
        }

        // Set properties
        entity.ServingRecipeId = data.ServingRecipeId;
        entity.MaterialId = data.MaterialId;
        entity.Quantity = data.Quantity;
        // Local time is used, and the two separate DateTime.Now calls can differ by a few ticks.
        entity.CreateDate = DateTime.Now;
        entity.UpdateDate = DateTime.Now;
        entity.Deleted = false;

        result.Data = await context!.AddAsyncExt(entity);
        ProcessCheckManager.CheckSaveError(result.Data);

        // The tracked entity replaces whatever AddAsyncExt returned, so AddAsync reads the new Id
        // from this object.
        result.Data = entity;
        return result;
    }

    /// <summary>
    /// The recipe id and context come from the caller, and no transaction is opened here, so the
    /// insert joins whatever transaction the caller has started on ctx. The recipe's organization
    /// is not checked in this method.
    /// </summary>
    public async Task SubAddRangeActionAsync(PrisarelContext ctx, int servingRecipeId, List<ServingRecipeItemSubCreateDto> data)
    {
        ProcessCheckManager.CheckContextError(ctx);

        List<ServingRecipeItem> entities = new();
        // An empty list still reaches AddRangeAsyncExt, just with no entities.
        foreach (var item in data)
        {
            entities.Add(new ServingRecipeItem
            {
                ServingRecipeId = servingRecipeId,
                MaterialId = item.MaterialId,
                Quantity = item.Quantity,
                CreateDate = DateTime.Now,
                UpdateDate = DateTime.Now,
                Deleted = false
            });
        }

        ProcessCheckManager.CheckSaveError(await ctx.AddRangeAsyncExt(entities));
    }

    public async Task<ServiceResult<ServingRecipeItemDto>> UpdateAsync(int id, int organizationId, ServingRecipeItemUpdateDto data)
    {
        ProcessCheckManager.CheckIdError(id);
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        await using PrisarelContext ctx = _factory.CreateDbContext();
        var result = new ServiceResult<ServingRecipeItem>();

        var entity = await ctx.ServingRecipeItems
            .Where(x => x.Id == id)
            .Where(x => x.ServingRecipe!.Serving!.Product!.OrganizationId == organizationId)
            .Where(x => x.Deleted == false)
            .FirstOrDefaultAsync();

        // The lookup runs before validation, so a missing item reports not found even when the
        // data is invalid.
        ProcessCheckManager.CheckGetError(entity, ErrorTypeEnum.ServingRecipeItemNotFound);
        ProcessCheckManager.CheckValidation(_validator.Validate<ServingRecipeItemUpdateValidator>(data));

        // Update serving recipe item
        entity!.MaterialId = data.MaterialId;
        entity.Quantity = data.Quantity;
        entity.UpdateDate = DateTime.Now;

        result.Data = await ctx.UpdateAsyncExt(entity);
        ProcessCheckManager.CheckUpdateError(result.Data);

        // The return value is the re-read DTO, not the result of UpdateAsyncExt.
        return await GetAsync(organizationId, entity.Id);
    }

    public async Task<ServiceResult<ServingRecipeItem>> PatchAsync(int id, int organizationId, ServingRecipeItemPatchDto prm)
    {
        ProcessCheckManager.CheckIdError(id);
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        await using PrisarelContext context = _factory.CreateDbContext();
        ServiceResult<ServingRecipeItem> result = new();

        // There is no Deleted filter here, so a soft-deleted item can be found and restored by
        // patching Deleted to false.
        var entity = await context.ServingRecipeItems
            .Where(x => x.Id == id)
            .Where(x => x.ServingRecipe!.Serving!.Product!.OrganizationId == organizationId)
            .FirstOrDefaultAsync();
        ProcessCheckManager.CheckGetError(entity, ErrorTypeEnum.ServingRecipeItemNotFound);

        // Deleted is the only field patched. When it is null, the entity goes to
        // UpdateAndLogChangesAsync unchanged.
        if (prm.Deleted != null) { entity!.Deleted = prm.Deleted.Value; entity.UpdateDate = DateTime.Now; }

        result.Data = await context.UpdateAndLogChangesAsync(entity!);
        ProcessCheckManager.CheckUpdateError(result.Data);
        return result;
    }

    public async Task<ServiceResult<ServingRecipeItem>> DeleteAsync(int id, int organizationId)
    {
        ProcessCheckManager.CheckIdError(id);

        await using PrisarelContext context = _factory.CreateDbContext();
        ServiceResult<ServingRecipeItem> result = new();

        // The organization filter here is what keeps deletes within the caller's organization.
        var entity = await context.ServingRecipeItems
            .Where(x => x.Id == id)
            .Where(x => x.ServingRecipe!.Serving!.Product!.OrganizationId == organizationId)
            .Where(x => x.Deleted == false)
            .FirstOrDefaultAsync();

        ProcessCheckManager.CheckGetError(entity, ErrorTypeEnum.ServingRecipeItemNotFound);
        // The row is soft deleted rather than removed.
        ProcessCheckManager.CheckDeleteError(await context.SoftDeleteAsync(entity!));

        // Data is never set on the returned result, so the caller learns of failure only through
        // an exception.
        return result;
    }
}
