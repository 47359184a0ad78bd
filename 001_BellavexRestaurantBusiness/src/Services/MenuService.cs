/*
 * Serves an organization's restaurant menus: listing, reading, creating, updating, patching,
 * soft-deleting and seeding them through Entity Framework. Every public method opens its own
 * context from the factory, and each write runs inside a transaction wrapper that is rolled back
 * and rethrown on any exception. Reads start from the Menus set, apply MenuQuery filtering and
 * projection, and either page the result or load it in full. Creation and update keep menu-group
 * links in step through MenuGroupMenuService on the same context, and saving a menu as Default
 * clears the Default flag on the organization's other menus.
 */
using System.Linq.Expressions;
using AutoMapper;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Serilog;
using Bellavex.Restaurant.Business.Config;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Business.Services.Validation;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Common.Result;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.Business.Services;

public class MenuService
{
    private readonly DbContextFactory _factory;
    
    /// <summary>
    /// Supplies the shared Filter step and the Detail, Summary and KeyValue projections used by the
    /// read methods.
    /// </summary>
    private readonly MenuQuery _querySchema;
    
    private readonly AppConfig _config;
    
    /// <summary>
    /// Supplies the RecordScopeId stamped on every menu this service creates.
    /// </summary>
    private readonly OrganizationBehaviorManagement _management;
    
    /// <summary>
    /// Writes menu-group link rows on the caller's context so they commit or roll back with the
    /// menu itself.
    /// </summary>
    private readonly MenuGroupMenuService _menuGroupMenuService;
    
    private readonly ValidatorManager _validator;

    public MenuService(DbContextFactory factory,MenuQuery querySchema,AppConfig config,OrganizationBehaviorManagement management,MenuGroupMenuService menuGroupMenuService,ValidatorManager validator)
    {
        _factory = factory;
        _querySchema = querySchema;
        _config = config;
        _management = management;
        _menuGroupMenuService = menuGroupMenuService;
        _validator = validator;
    }

    #region GetAll
    
    /// <summary>
    /// Unlike the other list methods, it requires an exact organization match and takes the Deleted
    /// flag from the parameters, so a caller can list soft-deleted menus as well as live ones.
    /// </summary>
    public async Task<ServiceResult<List<MenuDetailDto>>> GetAllDetailAsync(MenuGetAllParams prm, int organizationId = 0)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        await using var ctx = _factory.CreateDbContext();
        var result = new ServiceResult<List<MenuDetailDto>>();
        
        var query = ctx.Menus.Where(m => m.OrganizationId == organizationId).Where(m => m.Deleted == prm.Deleted)
            .AsNoTracking();
        
        query = _querySchema.Filter(query, prm);
        
        var mapped = _querySchema.SelectDetail(query, organizationId);
        
        // The paged branch returns early, so CheckGetAllError runs only on the unpaged list.
        if (prm.Pagination)
        {
            var paginedResult = await ctx.GetAllPaginedAsync(mapped, prm);
            return result.LoadFromPaginationResult(paginedResult);
        }

        result.Data = await mapped.ToListAsync();
        ProcessCheckManager.CheckGetAllError(result.Data);
        return result;
    }
    
    public async Task<ServiceResult<List<MenuDto>>> GetAllSummaryAsync(MenuGetAllParams prm, int organizationId = 0)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        await using var ctx = _factory.CreateDbContext();
        var result = new ServiceResult<List<MenuDto>>();
        
        // WhereIf adds the organization filter only when organizationId is greater than zero.
        var query = ctx.Menus.WhereIf(organizationId > 0,x=>x.OrganizationId == organizationId)
            .Where(m => !m.Deleted)
            .AsNoTracking();
        
        query = _querySchema.Filter(query, prm);
        
        var mapped = _querySchema.SelectSummary(query, organizationId);
        
        if (prm.Pagination)
        {
            var paginedResult = await ctx.GetAllPaginedAsync(mapped, prm);
            return result.LoadFromPaginationResult(paginedResult);
        }

        result.Data = await mapped.ToListAsync();
        ProcessCheckManager.CheckGetAllError(result.Data);
        return result;
    }
    #endregion
    
    /// <summary>
    /// Returns 0 when the organization has no live default menu, because FirstOrDefaultAsync on an
    /// int projection yields 0; for example, an organization whose only default menu is
    /// soft-deleted gets 0.
    /// </summary>
    public async Task<int> GetDefaultOrganizationMenuId(int organizationId)
    {
        await using var ctx = _factory.CreateDbContext();
        
        var id = await ctx.Menus.Where(m => m.OrganizationId == organizationId).Where(m => !m.Deleted).Where(m => m.Default)
            .AsNoTracking()
            .Select(m => m.Id).FirstOrDefaultAsync();
        
        return id;
    }
    
    #region GetAllKeyValue
    public async Task<ServiceResult<List<MenuKeyValueDto>>> GetAllKeyValueAsync(MenuGetAllParams prm, int organizationId = 0)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        await using var ctx = _factory.CreateDbContext();
        var result = new ServiceResult<List<MenuKeyValueDto>>();

        var query = ctx.Menus.WhereIf(organizationId > 0,x=>x.OrganizationId == organizationId).Where(m => !m.Deleted)
            .AsNoTracking();

        query = _querySchema.Filter(query, prm);

        var mapped = _querySchema.SelectKeyValue(query, organizationId);

        if (prm.Pagination)
        {
            var paginedResult = await ctx.GetAllPaginedAsync(mapped, prm);
            return result.LoadFromPaginationResult(paginedResult);
        }

        result.Data = await mapped.ToListAsync();
        ProcessCheckManager.CheckGetAllError(result.Data);
        return result;
    }
    #endregion
    
    #region Get

    /// <summary>
    /// The prm argument is not read; a menu that is soft-deleted or belongs to another organization
    /// is treated the same as one that does not exist.
    /// </summary>
    public async Task<ServiceResult<MenuDetailDto>> GetAsync(int id, int organizationId= 0, MenuGetParams? prm = null)
    {
        ProcessCheckManager.CheckIdError(id);
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        await using var ctx = _factory.CreateDbContext();
        var result = new ServiceResult<MenuDetailDto>();
        var query = ctx.Menus.Where(m => m.Id == id).Where(m => m.OrganizationId == organizationId).Where(m => !m.Deleted)
            .AsNoTracking();
        
        var mapped = _querySchema.SelectDetail(query, organizationId);
        
        result.Data = await mapped.FirstOrDefaultAsync();
        ProcessCheckManager.CheckGetError(result.Data);
        return result;
    }

    #endregion
    #region Add

    /// <summary>
    /// Returns the detail view rather than the saved entity: after the commit it reloads the new
    /// row through GetAsync on a fresh context.
    /// </summary>
    public async Task<ServiceResult<MenuDetailDto>> AddAsync(MenuCreateDto data, int organizationId = 0)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        
        await using var ctx = _factory.CreateDbContext();
        
        var transactionWrapper = ctx.BeginTransactionWrapper();
        
        var result = new ServiceResult<Menu>();
        
        try
        {
            // Result stays as initialised if _AddAsync throws; the catch rolls back and rethrows,
            // so the reload below runs only after a successful commit.
            result = await _AddAsync(data, organizationId, ctx);

            await transactionWrapper.CommitAsync();
        }
        
        catch (Exception ex)
        {
            Log.Error(ex, "Error in MenuService.AddAsync");
            await transactionWrapper.RollbackAsync();
            throw;
        }
        
        return await GetAsync(result.Data.Id, organizationId, null);
    }

    

    /// <summary>
    /// Works only on the caller's context and commits nothing itself; AddAsync owns the transaction
    /// around it.
    /// </summary>
    private async Task<ServiceResult<Menu>> _AddAsync( MenuCreateDto data,int organizationId = 0, PrisarelContext? context = null)
    {
        ProcessCheckManager.CheckContextError(context);
        
        var result = new ServiceResult<Menu>();

        var recordResult = await _management.RecordConfigurationAsync(organizationId);
        
        // Validation runs before the name check, so malformed input fails before any duplicate
        // lookup hits the database.
        ProcessCheckManager.CheckValidation(_validator.Validate<MenuCreateValidator>(data));
        
        await CheckNameAlreadyAsync(data.Name, organizationId);
        
        var newRow = new Menu()
        {
            Name = data.Name,
            LanguageId = AppConfig.SystemLanguageId,
            Active = data.Active,
            Default = data.Default,
            Deleted = false,
            CreateDate = DateTime.Now,
            UpdateDate = DateTime.Now,
            RecordScopeId = recordResult.RecordScopeId,
            Clone = false,
            OrganizationId = organizationId,
        };


        // The row must be saved first so the database assigns Id, which MainId then copies, and
        // which the group links and the default demotion below depend on.
        result.Data = await context.AddAsyncExt(newRow);
        
        ProcessCheckManager.CheckSaveError(result.Data);
        
        // A freshly created menu is its own main record, so MainId equals its own Id; for example,
        // a new row given Id 42 gets MainId 42 and is saved a second time.
        newRow.MainId = newRow.Id;
        
        result.Data = await context.UpdateAsyncExt(newRow);
        
        ProcessCheckManager.CheckUpdateError(result.Data);

        // The null-conditional makes a null MenuGroupIds array compare false, so a menu may be
        // created without groups.
        if (data.MenuGroupIds?.Length > 0)
        {
            var groupResult =await _menuGroupMenuService.MenuAddAsync(newRow.Id, organizationId, data.MenuGroupIds, context);
            
            if (groupResult.ErrorCode.HasValue)
            {
                ProcessCheckManager.ThrowSaveException();
            }
        }
        
        // Demotion runs last, after the new row has its Id, so that this row is excluded from the
        // menus being cleared.
        if (data.Default)
        {
            await _EnsureDefaultItems(newRow.Id, organizationId, context);
        }
        
        result.Data = newRow;
        return result;
    }

    #endregion

    //HELPER-METHODS

    #region SeedSystemDefinedAsync

    /// <summary>
    /// Restoranın ilk çalıştırılmasında varsayılan menüyü oluşturur
    /// </summary>
    public async Task SeedSystemDefinedAsync(int organizationId)
    {
        await using var ctx = _factory.CreateDbContext();
        var tx = ctx.BeginTransactionWrapper();
        try
        {
            await SeedSystemDefinedAsync(ctx,organizationId);
            await tx.CommitAsync();
        }
        catch
        {
            await tx.RollbackAsync();
            throw;
        }
    }

    /// <summary>
    /// Lets a caller seed inside its own context and transaction; the parameterless overload above
    /// wraps this in a transaction of its own.
    /// </summary>
    public async Task SeedSystemDefinedAsync(PrisarelContext ctx, int organizationId)
    {
        ProcessCheckManager.RaiseConditionalError(ctx == null,ErrorTypeEnum.DbContextIsRequired);

        var value = "Menü";

        // The check has no Deleted filter, so even a soft-deleted default menu stops a new one
        // from being seeded, which makes repeated calls add nothing.
        var anyNewRow = await ctx.Menus.Where(m => m.OrganizationId == organizationId).Where(m=>m.Default).AsNoTracking().AnyAsync();

        if (anyNewRow)
        {
            return;
        }

        var recordResult = await _management.RecordConfigurationAsync(organizationId);

        var menu = new Menu()
        {
            Name = value,
            LanguageId = AppConfig.SystemLanguageId,
            Active = true,
            Default = true,
            Deleted = false,
            CreateDate = DateTime.Now,
            UpdateDate = DateTime.Now,
            RecordScopeId = recordResult.RecordScopeId,
            Clone = false,
            OrganizationId = organizationId
        };

        var newMenu = await ctx.AddAsyncExt(menu);
        ProcessCheckManager.CheckSaveError(newMenu);
    }

    /// <summary>
    /// The match ignores case, so "Lunch" clashes with an existing "lunch", and soft-deleted menus
    /// also count because there is no Deleted filter. AddAsync passes no id and relies on the
    /// default 0, while UpdateAsync passes the menu's own id so that keeping a menu's current name
    /// is not treated as a clash. The lookup opens its own context rather than using the caller's.
    /// </summary>
    private async Task CheckNameAlreadyAsync(string name, int organizationId = 0, int id = 0)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        
        await using var ctx = _factory.CreateDbContext();
        var any = await ctx.Menus.Where(m => m.OrganizationId == organizationId).Where(m=>m.Id != id)
            .AnyAsync(m => m.Name.ToLower().Equals(name.ToLower()));

        if (any)
        {
            ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.NameAlreadyExists);
        }
    }

    /// <summary>
    /// Clears Default on every other menu of the organization, soft-deleted ones included. For
    /// example, if menus 3 and 5 are default and menu 7 is saved as default, 3 and 5 are set to
    /// false and 7 keeps its flag.
    /// </summary>
    private async Task _EnsureDefaultItems(int id, int organizationId, PrisarelContext ctx)
    {
        var list = await ctx.Menus.Where(m=>m.OrganizationId == organizationId).Where(m=>m.Default).Where(m=>m.Id != id).ToListAsync();
        
        // Returns early when no other default exists, so no empty range update is issued.
        if (list.Count == 0)
        {
            return;
        }
        
        foreach (var item in list)
        {
            item.Default = false;
            item.UpdateDate = DateTime.Now;
        }
        
       var processResult = new ProcessResult()
       {
           Status = await ctx.UpdateRangeAsyncExt(list)
       };
            
       ProcessCheckManager.CheckRangeUpdateError(processResult.Status);
    }
    
    #endregion
    
    #region Update

    /// <summary>
    /// The steps run in order: validate, load the menu scoped to the organization, check the name,
    /// apply the fields, sync group links, save, demote other defaults, then commit. A failure at
    /// any step rolls back everything, including the link changes.
    /// </summary>
    public async Task<ServiceResult<MenuDetailDto>> UpdateAsync(int id, MenuUpdateDto data, int organizationId = 0)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        ProcessCheckManager.CheckIdError(id);

        await using var ctx = _factory.CreateDbContext();

        var transactionWrapper = ctx.BeginTransactionWrapper();
        
        var result = new ServiceResult<Menu>();
        
        try
        {
            
            ProcessCheckManager.CheckValidation(_validator.Validate<MenuUpdateValidator>(data));
            
            var menu = await ctx.GetAsync<Menu>(id, whereExp: m => m.OrganizationId == organizationId);
            
            ProcessCheckManager.CheckGetError(menu);
            
            await CheckNameAlreadyAsync(data.Name, organizationId, id);
            
            menu.Name = data.Name;
            menu.LanguageId = data.LanguageId;
            menu.Default = data.Default;
            menu.UpdateDate = DateTime.Now;
            menu.Active = data.Active;
            
            // MenuGroupIds is passed on whether or not it is set, and a false result aborts the
            // update through the catch below.
            var menuGroupRelationResult = await _menuGroupMenuService.MenuUpdateAsync(menu.Id, organizationId, data.MenuGroupIds, ctx);
            
            if (!menuGroupRelationResult)
            {
                ProcessCheckManager.ThrowSaveException();
            }
            
            result.Data = await ctx.UpdateAndLogChangesAsync(menu);

            ProcessCheckManager.CheckUpdateError(result.Data);

            // Setting Default to false only changes this row and does not promote another menu, so
            // an organization can end up with no default.
            if (data.Default)
            {
                await _EnsureDefaultItems(menu.Id, organizationId, ctx);
            }
            
            await transactionWrapper.CommitAsync();
        }
        
        catch (Exception ex)
        {
            Log.Error(ex, "MenuService.UpdateAsync");
            await transactionWrapper.RollbackAsync();
            throw;
        }
        
        return await GetAsync(result.Data.Id, organizationId, null);
    }
    #endregion
    
    #region Patch
    /// <summary>
    /// Only the flags that are supplied change: a null Deleted or Active leaves that field as it
    /// is. Setting Deleted to false restores a soft-deleted menu. Unlike UpdateAsync, it returns
    /// the saved entity rather than a detail view.
    /// </summary>
    public async Task<ServiceResult<Menu>> PatchAsync(int id, MenuPatchParams prm, int organizationId)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        ProcessCheckManager.CheckIdError(id);

        await using var ctx = _factory.CreateDbContext();

        var transactionWrapper = ctx.BeginTransactionWrapper();
        
        try
        {
            var result = new ServiceResult<Menu>();

            // The menu is loaded with tracking so the flag changes below are picked up when it is
            // saved.
            var menu = await ctx.GetAsync<Menu>(id, whereExp: m => m.OrganizationId == organizationId, isTracking: true);

            ProcessCheckManager.CheckGetError(menu);
            
            if (prm.Deleted.HasValue)
            {
                menu.Deleted = prm.Deleted.Value;
            }
            
            if (prm.Active.HasValue)
            {
                menu.Active = prm.Active.Value;
            }

            result.Data = await ctx.UpdateAndLogChangesAsync(menu);

            ProcessCheckManager.CheckUpdateError(result.Data);
            
            await transactionWrapper.CommitAsync();
            
            return result;
        }
        
        catch (Exception ex)
        {
            Log.Error(ex, "MenuService.PatchAsync");
            await transactionWrapper.RollbackAsync();
            throw;
        }
    }
    #endregion
    
    #region Delete

    /// <summary>
    /// Marks the menu as deleted through SoftDeleteAndLogChangesAsync rather than removing the row,
    /// and looks it up by id alone. The returned result is the one created at the start of the
    /// method and is not filled in.
    /// </summary>
    public async Task<ServiceResult<Menu>> DeleteAsync(int id)
    {
        ProcessCheckManager.CheckIdError(id);
        
        await using var ctx = _factory.CreateDbContext();

        var transactionWrapper = ctx.BeginTransactionWrapper();
        try
        {
            var result = new ServiceResult<Menu>();
            
            var menu = await ctx.GetAsync<Menu>(id);
            
            ProcessCheckManager.CheckGetError(menu);
            
            ProcessCheckManager.CheckDeleteError(await ctx.SoftDeleteAndLogChangesAsync(menu));
            
            await transactionWrapper.CommitAsync();
            
            return result;
        }
        
        catch
        {
            await transactionWrapper.RollbackAsync();
            throw;
        }
    }
    #endregion
}
