/*
 * Lists, builds trees of, creates, edits, patches and soft-deletes menu groups belonging to an
 * organization. Each public method opens its own context from the factory. AddAsync and
 * UpdateAsync run inside a transaction wrapper and, after committing, read the group back through
 * GetAsync so callers get the detail projection. List methods filter by Deleted and organization,
 * order by DisplayOrder, hand the query to MenuGroupQuery for filtering and projection, then
 * either paginate or load everything. Tree methods load a flat list and link children to parents
 * in memory through TreeModelMapping, and creation passes the same context to the menu and product
 * link services so their writes share the transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Common.Dto.Predicate;
using Bellavex.Restaurant.Business.Core;
using Bellavex.Restaurant.Business.Helpers;
using Bellavex.Restaurant.Business.Result;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Core.ExceptionHandler;
using Bellavex.Restaurant.Entity.Enums;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Business.Services.Query;
using Bellavex.Restaurant.Business.Services.Validation;
using Serilog;
using Microsoft.Extensions.Logging;
using Bellavex.Restaurant.Business.Config;

namespace Bellavex.Restaurant.Business.Services;

public class MenuGroupService
{
    /// <summary>
    /// Injected dependencies; the factory yields a fresh context for every call, so no tracked
    /// state carries over between calls.
    /// </summary>
    private readonly DbContextFactory _factory;
    private readonly IMapper _mapper;
    private readonly MenuGroupQuery _querySchema;
    private readonly AppConfig _config;
    private readonly OrganizationBehaviorManagement _management;
    private readonly MenuGroupMenuService _menuGroupMenuService;
    private readonly ProductMenuGroupService _productMenuGroupService;
    private readonly ValidatorManager _validator;
    

    public MenuGroupService(DbContextFactory factory, MenuGroupQuery querySchema, AppConfig config,
        OrganizationBehaviorManagement management, MenuGroupMenuService menuGroupMenuService,
        ProductMenuGroupService productMenuGroupService, ValidatorManager validator, IMapper mapper)
    {
        _factory = factory;
        _querySchema = querySchema;
        _config = config;
        _management = management;
        _menuGroupMenuService = menuGroupMenuService;
        _productMenuGroupService = productMenuGroupService;
        _validator = validator;
        _mapper = mapper;
    }

    /// <summary>
    /// With organizationId 0 the WhereIf adds no organization filter, so groups of every
    /// organization are listed; this method does not run the organization id check the others run.
    /// </summary>
    public async Task<ServiceResult<List<MenuGroupDto>>> GetAllSummaryAsync(MenuGroupGetAllParams prm, int organizationId = 0)
    {
        await using var ctx = _factory.CreateDbContext();
        // Deleted is matched by equality, so prm.Deleted true lists only soft-deleted groups and
        // false only live ones.
        var query = ctx.MenuGroups.Where(mg => mg.Deleted == prm.Deleted).WhereIf(organizationId > 0, x => x.OrganizationId == organizationId).OrderBy(mg => mg.DisplayOrder).Select(mg => mg).AsQueryable();
        query = _querySchema.Filter(query, prm);
        var result = new ServiceResult<List<MenuGroupDto>>();
        var queryResult = _querySchema.SelectSummary(query, organizationId);
        if (prm.Pagination)
        {
            // The paginated path returns here and skips both the empty-result check below and any
            // in-memory sorting.
            return result.LoadFromPaginationResult(await ctx.GetAllPaginedAsync(queryResult, prm));
        }
        result.Data = await queryResult.ToListAsync();

        ProcessCheckManager.CheckGetAllError(result.Data);

        return result;
    }
    
    public async Task<ServiceResult<List<MenuGroupKeyValueDto>>> GetAllKeyValueAsync(MenuGroupGetAllParams prm, int organizationId = 0)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        await using var ctx = _factory.CreateDbContext();
        var result = new ServiceResult<List<MenuGroupKeyValueDto>>();
        var query = ctx.MenuGroups.WhereIf(organizationId > 0, x => x.OrganizationId == organizationId).Where(mg => mg.Deleted == prm.Deleted).OrderBy(mg => mg.DisplayOrder).Select(mg => mg).AsQueryable();
        query = _querySchema.Filter(query, prm);
        var queryResult = _querySchema.SelectKeyValue(query, organizationId);
        if (prm.Pagination)
        {
            return result.LoadFromPaginationResult(await ctx.GetAllPaginedAsync(queryResult, prm));
        }
        result.Data = await queryResult.ToListAsync();

        ProcessCheckManager.CheckGetAllError(result.Data);

        // Sorts the loaded DTOs again by DisplayOrder; only the non-paginated path gets this
        // in-memory sort.
        result.Data = result.Data.OrderBy(x => x.DisplayOrder).ToList();;

        return result;
    }
    
    /// <summary>
    /// Sets DisplayOrder for each listed group, issuing one lookup per item, for example items (5,
    /// 1) and (7, 2) give group 5 order 1 and group 7 order 2.
    /// </summary>
    public async Task PatchOrderDisplay(OrderDisplayPatchDto data, int organizationId)
    {
        using var context = _factory.CreateDbContext();

        var items = new List<MenuGroup>();

        foreach (var item in data.Items)
        {
            // The query is tracked, so a repeated ItemId returns the same instance; the last order
            // given for it wins and it is added to the list twice.
            var itemEntity = await context.MenuGroups
                .Where(x => x.Id == item.ItemId)
                .Where(x => x.OrganizationId == organizationId)
                .FirstOrDefaultAsync();
            
            // A missing or foreign id ends the loop with an exception before UpdateRangeAsyncExt
            // runs, so no order is written for any item.
            ProcessCheckManager.CheckGetError(itemEntity, default(ErrorTypeEnum));

            itemEntity.DisplayOrder = item.OrderDisplay;
            
            items.Add(itemEntity);
        }
        
        await context.UpdateRangeAsyncExt(items);
    }

    public async Task<ServiceResult<List<MenuGroupTreeModelKeyValueDto>>> GetAllTreeModelKeyValueAsync(MenuGroupTreeParams prm, int organizationId = 0)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        using var context = _factory.CreateDbContext();
        var result = new ServiceResult<List<MenuGroupTreeModelKeyValueDto>>();
        var query = context.MenuGroups.Where(x => x.Deleted == false && x.OrganizationId == organizationId).AsNoTracking().AsQueryable();
        var treeModel = new List<MenuGroup>();
        query = _querySchema.SelectTreeKeyValue(query, organizationId);

        var entities = await query.ToListAsync();

        ProcessCheckManager.CheckGetAllError(entities);

        // Roots are groups with SubMenuGroup false and no ParentId; a group whose parent is not in
        // the loaded list is not reached from any root and is left out of the result.
        var parents = entities.Where(x => x.SubMenuGroup == false && !x.ParentId.HasValue).ToList();

        foreach (var parent in parents)
        {
            // Only roots add their own id to Hierarchy; descendants copy it from their parent in
            // TreeModelMapping.
            parent.Hierarchy.Add(parent.Id);
            parent.Children = TreeModelMapping(parent, entities);
            treeModel.Add(parent);
        }

        // treeModel holds only roots; every other group is reached through the Children lists.
        result.Data = _mapper.Map<List<MenuGroupTreeModelKeyValueDto>>(treeModel);
        return result;
    }
    
    public async Task<ServiceResult<List<MenuGroupTreeModelDto>>> GetAllTreeModelSummaryAsync(MenuGroupTreeParams prm, int organizationId = 0)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        using var context = _factory.CreateDbContext();
        var result = new ServiceResult<List<MenuGroupTreeModelDto>>();
        var query = context.MenuGroups.Where(x => x.Deleted == false && x.OrganizationId == organizationId).AsNoTracking().AsQueryable();
        var treeModel = new List<MenuGroup>();
        query = _querySchema.SelectTree(query, organizationId);

        var entities = await query.ToListAsync();

        ProcessCheckManager.CheckGetAllError(entities);

        // SelectTree maps a root group's ParentId to 0.
        var parents = entities.Where(x => x.SubMenuGroup == false && (x.ParentId ?? 0) == 0).ToList();

        foreach (var parent in parents)
        {
            parent.Hierarchy.Add(parent.Id);
            parent.Children = TreeModelMapping(parent, entities);
            treeModel.Add(parent);
        }

        result.Data = _mapper.Map<List<MenuGroupTreeModelDto>>(treeModel);
        return result;
    }

    /// <summary>
    /// Recursively collects the direct children of parent from the flat list, scanning the whole
    /// list at each level, and gives each child its parent's Hierarchy ids. Starting from empty
    /// lists, root 1 with Hierarchy [1], its child 4 and grandchild 9 both end up with [1], since a
    /// child's own id is never added. The recursion ends only if ParentId links contain no cycle.
    /// </summary>
    public List<MenuGroup> TreeModelMapping(MenuGroup parent, List<MenuGroup> menuGroups)
    {
        var subs = menuGroups.Where(c => c.ParentId == parent.Id).ToList();

        if (subs.Count < 1)
        {
            // Returns an empty list rather than null, so leaf groups have empty Children.
            return new List<MenuGroup>();
        }

        var menuGroupList = new List<MenuGroup>();
        foreach (var sub in subs)
        {
            if (sub.Hierarchy.Count == 0)
            {
                sub.Hierarchy.AddRange(parent.Hierarchy);
            }
            else
            {
                // A Hierarchy that already has entries is merged id by id, so no id appears twice.
                foreach (var newItem in parent.Hierarchy)
                {
                    if (sub.Hierarchy.Contains(newItem) == false)
                    {
                        sub.Hierarchy.Add(newItem);
                    }
                }
            }


            sub.Children = TreeModelMapping(sub, menuGroups);
            menuGroupList.Add(sub);
        }

        return menuGroupList;
    }

    public async Task<ServiceResult<MenuGroupDetailDto>> GetAsync(int id, int organizationId = 0, MenuGroupGetParams prm = null)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        ProcessCheckManager.CheckIdError(id);
        await using var context = _factory.CreateDbContext();
        var result = new ServiceResult<MenuGroupDetailDto>();
        // Missing and soft-deleted groups both yield null here, which CheckGetError then handles.
        var query = context.MenuGroups.Where(x => x.Id == id && x.Deleted == false).AsNoTracking().AsQueryable();
        var queryResult = _querySchema.SelectDetail(query, organizationId);
        result.Data = await queryResult.FirstOrDefaultAsync();

        ProcessCheckManager.CheckGetError(result.Data);

        return result;
    }

    public async Task<ServiceResult<MenuGroupDetailDto>> AddAsync(MenuGroupCreateDto data, int organizationId = 0)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);

        await using var context = _factory.CreateDbContext();
        // The wrapper covers _AddAsync and every link write made on this context; any exception
        // rolls all of them back and is rethrown unchanged.
        var transactionWrapper = context.BeginTransactionWrapper();
        
        var result = new ServiceResult<MenuGroup>();
        try
        {
            result = await _AddAsync(data, organizationId, context);

            await transactionWrapper.CommitAsync();
            // The read-back runs after commit on a separate context created by GetAsync, so it
            // sees the committed row.
            return await GetAsync(result.Data.Id, organizationId);
        }
        catch (Exception e)
        {
            Log.Error(e, $"Can not add menu group");
            await transactionWrapper.RollbackAsync();
            throw;
        }
    }

    /// <summary>
    /// Works only on the caller's context and transaction. The group is written twice, because its
    /// generated Id is needed for MainId and, for a root, for ParentGroupId.
    /// </summary>
    private async Task<ServiceResult<MenuGroup>> _AddAsync(MenuGroupCreateDto data, int organizationId = 0, PrisarelContext context = null)
    {
        ProcessCheckManager.CheckContextError(context);
        
        var result = new ServiceResult<MenuGroup>();
        var parentGroupId = 0;
        var layer = 1;
        // Supplies the RecordScopeId stamped on the new group.
        var recordResult = await _management.RecordConfigurationAsync(organizationId);
            
        ProcessCheckManager.CheckValidation(_validator.Validate<MenuGroupCreateValidator>(data));
        
        var menuGroup = new MenuGroup
        {
            Name = data.Name,
            LanguageId = AppConfig.SystemLanguageId,
            Active = data.Active
        };

        // The parent must exist in the same organization; its layer and ParentGroupId are taken
        // for the child.
        if (data.ParentId.HasValue && data.ParentId != 0)
        {
            var parent = await context.MenuGroups.Include(x => x.Menus).Where(x => x.Id == data.ParentId && x.OrganizationId == organizationId)
                .FirstOrDefaultAsync();
            ProcessCheckManager.CheckGetError(parent, ErrorTypeEnum.MenuGroupNotFound);
            layer = parent.Layer;
            // Roots store their own Id as ParentGroupId, so a child of root 10 copies 10; for a
            // parent with Layer 2 the new group gets Layer 3.
            parentGroupId = parent.ParentGroupId;
        }
        else
        {
            menuGroup.ParentId = null;
        }

        menuGroup.Deleted = false;
        menuGroup.CreateDate = DateTime.Now;
        menuGroup.UpdateDate = DateTime.Now;
        menuGroup.RecordScopeId = recordResult.RecordScopeId;
        menuGroup.Clone = false;
        menuGroup.OrganizationId = organizationId;

        // The first write stores the row so menuGroup.Id is available for the fields set below.
        result.Data = await context.AddAsyncExt(menuGroup);
        
        ProcessCheckManager.CheckSaveError(result.Data);

        // A null ParentId compares false here, so null and 0 both create a root.
        if (data.ParentId > 0)
        {
            menuGroup.ParentId = data.ParentId;
            menuGroup.Layer = layer + 1;
            menuGroup.SubMenuGroup = true;
            menuGroup.ParentGroupId = parentGroupId;
        }
        else
        {
            menuGroup.ParentId = null;
            menuGroup.Layer = 1;
            menuGroup.SubMenuGroup = false;
            menuGroup.ParentGroupId = menuGroup.Id;
        }

        menuGroup.MainId = menuGroup.Id;
        result.Data = await context.UpdateAsyncExt(menuGroup);

        ProcessCheckManager.CheckUpdateError(result.Data);

        // A child copies its parent's menu links; data.MenuId is used only for a root and is
        // ignored when ParentId is set.
        if (data.ParentId > 0)
        {
            var parentMenuIds = context.MenuGroupMenus.Where(x => x.MenuGroupId == data.ParentId)
                .Select(y => y.MenuId).ToList();
            var subMenu = await _menuGroupMenuService.SubMenuGroupAddAsync(menuGroup.Id, organizationId, parentMenuIds, context);
            if (!subMenu.Status)
            {
                ProcessCheckManager.ThrowSaveException();
            }
        }
        else if (data.MenuId > 0)
        {
            var parentMenu = await _menuGroupMenuService.ParentMenuGroupAddAsync(menuGroup.Id, organizationId, data.MenuId, context);
            if (!parentMenu.Status)
            {
                ProcessCheckManager.ThrowSaveException();
            }
        }

        // The null-conditional makes a null ProductIds array skip product linking.
        if (data.ProductIds?.Length > 0)
        {
            var productMenuGroup =
                await _productMenuGroupService.MenuGroupAddAsync(menuGroup.Id, organizationId, data.ProductIds, context);
            if (productMenuGroup == false)
            {
                ProcessCheckManager.ThrowSaveException();
            }
        }
        
        result.Data = menuGroup;
        return result;
    }

    public async Task<ServiceResult<MenuGroupDetailDto>> UpdateAsync(int id, MenuGroupUpdateDto data, int organizationId = 0)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        ProcessCheckManager.CheckIdError(id);

        await using var context = _factory.CreateDbContext();
        var result = new ServiceResult<MenuGroup>();
        var transactionWrapper = context.BeginTransactionWrapper();
        
        try
        {
            ProcessCheckManager.CheckValidation(_validator.Validate<MenuGroupUpdateValidator>(data));

            var menuGroup = await context.GetAsync<MenuGroup>(id, null, false);
            // A group from another organization is treated the same as a missing one.
            if (menuGroup != null && menuGroup.OrganizationId != organizationId)
            {
                menuGroup = null;
            }
            ProcessCheckManager.CheckGetError(menuGroup);
            menuGroup.Name = data.Name;
            menuGroup.LanguageId = data.LanguageId;
            menuGroup.UpdateDate = DateTime.Now;
            menuGroup.Active = data.Active;
            menuGroup.SubMenuGroup = data.SubMenuGroup;

            // ParentId changes only when SubMenuGroup is true; turning SubMenuGroup off leaves
            // ParentId as stored. Layer, ParentGroupId and menu links are not recalculated here.
            if (menuGroup.SubMenuGroup)
            {
                if (data.ParentId > 0 && data.SubMenuGroup)
                {
                    menuGroup.ParentId = data.ParentId;

                }
                else
                {
                    menuGroup.ParentId = null;
                }
            }

            // Product links are rewritten before the group row is saved; both writes are inside
            // the same transaction, so a failure in either rolls back both.
            var productMenuGroup =
                await _productMenuGroupService.MenuGroupUpdateAsync(menuGroup.Id, organizationId, data.ProductIds, context);
            if (productMenuGroup == false)
            {
                ProcessCheckManager.ThrowUpdateException();
            }

            result.Data = await context.UpdateAndLogChangesAsync(menuGroup);

            ProcessCheckManager.CheckUpdateError(result.Data);

            await transactionWrapper.CommitAsync();

            return await GetAsync(result.Data.Id, organizationId);
        }
        catch (Exception e)
        {
            Log.Error(e, $"{nameof(MenuGroupService)}.{nameof(UpdateAsync)}");
            await transactionWrapper.RollbackAsync();
            throw;
        }
    }

    /// <summary>
    /// Changes only the flags that have values, for example Deleted null and Active false changes
    /// only Active. Runs without a transaction and returns the entity itself rather than a detail
    /// DTO.
    /// </summary>
    public async Task<ServiceResult<MenuGroup>> PatchAsync(int id, MenuGroupPatchParams prm, int organizationId = 0)
    {
        ProcessCheckManager.CheckOrganizationIdError(organizationId);
        ProcessCheckManager.CheckIdError(id);

        using var context = _factory.CreateDbContext();
        var result = new ServiceResult<MenuGroup>();

        var entity = await context.GetAsync<MenuGroup>(id, null, true);
        // Cross-organization access is reported as not found.
        if (entity != null && entity.OrganizationId != organizationId)
        {
            entity = null;
        }

        ProcessCheckManager.CheckGetError(entity);
        
        if (prm.Deleted.HasValue)
        {
            entity.Deleted = prm.Deleted.Value;
        }

        if (prm.Active.HasValue)
        {
            entity.Active = prm.Active.Value;
        }
        
        result.Data = await context.UpdateAndLogChangesAsync(entity);

        ProcessCheckManager.CheckUpdateError(result.Data);

        return result;
    }
    
    /// <summary>
    /// Organization scoping comes only from the query filter; there is no separate organization id
    /// check here.
    /// </summary>
    public async Task<ServiceResult<MenuGroup>> DeleteAsync(int id, int organizationId)
    {
        ProcessCheckManager.CheckIdError(id);
        
        using var context = _factory.CreateDbContext();
        var result = new ServiceResult<MenuGroup>();
        
        var entity = await context.MenuGroups.Include(x => x.Children).Where(x => x.Id == id && x.OrganizationId == organizationId).FirstOrDefaultAsync();

        ProcessCheckManager.CheckGetError(entity);

        // Only direct children loaded through Include are checked; any child not yet soft-deleted
        // blocks the delete, while soft-deleted children do not.
        if (entity.Children.Count() > 0)
        {
            foreach (var menuGroup in entity.Children)
            {
                if (!menuGroup.Deleted)
                {
                    ProcessCheckManager.ThrowCustomException(ErrorTypeEnum.MenuGroupDeletePermission);
                }
            }
        }
        
        // The row is only marked deleted, so it can still be listed with prm.Deleted true.
        var deleteResult = await context.SoftDeleteAndLogChangesAsync(entity);
        
        ProcessCheckManager.CheckDeleteError(deleteResult);
        
        return result;
    }
}
