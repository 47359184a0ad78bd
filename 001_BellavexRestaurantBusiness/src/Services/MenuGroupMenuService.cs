/*
 * Replaces the link rows that tie menus to menu groups within one organization, using the given
 * context. Each method first deletes the existing links matching its filter and saves that
 * deletion, then adds the replacement rows and saves again. The two update methods also copy the
 * new links to the head office's active branches, after removing those branches' existing links
 * for the same menu. The add methods touch only the given organization. Each method reports
 * success only when the final save writes at least one row, except where it returns early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;
using Bellavex.Restaurant.Entity.Common.Result;

namespace Bellavex.Restaurant.Business.Services;

public class MenuGroupMenuService
{
    /// <summary>
    /// Makes the given groups the menu's complete group set for the organization and, for a head
    /// office, for each of its branches.
    /// </summary>
    public async Task<bool> MenuUpdateAsync(int menuId, int organizationId, int[] menuGroupIds,
        PrisarelContext context)
    {
        var newRelationGroup = new List<MenuGroupMenu>();
        // Selects every link of this menu in this organization, whatever its group, so the new
        // list fully replaces the old one.
        var menuGroupMenu = await context.MenuGroupMenus
            .Where(x => x.MenuId == menuId)
            .Where(x => x.OrganizationId == organizationId)
            .AsNoTracking()
            .ToListAsync();

        context.MenuGroupMenus.RemoveRange(menuGroupMenu);
        // The deletion is committed in its own save before any new row is added, so an early
        // return or a later failure still leaves the old links removed.
        await context.SaveChangesAsync();
        // An empty or missing group list only clears links and counts as success.
        if (menuGroupIds is not { Length: > 0 })
        {
            return true;
        }
        foreach (var menuGroupId in menuGroupIds)
        {
                newRelationGroup.Add(new MenuGroupMenu
                {
                    MenuId = menuId,
                    MenuGroupId = menuGroupId,
                    OrganizationId = organizationId
                });
        }

        // The organization's own links are already built, so a branch organization skips the block
        // below and saves only those.
        var organization = await context.Organizations.Where(x => x.Id == organizationId)
            .AsNoTracking()
            .FirstOrDefaultAsync();

        if (organization.IsBranch == false)
        {
            // Branches are the non-deleted organizations whose HeadOfficeId points at this one.
            var childOrganizationIds = await context.Organizations
                .Where(x => x.Deleted == false
                            && x.IsBranch == true
                            && x.HeadOfficeId == organizationId)
                .Select(x => x.Id)
                .ToListAsync();
            // With no active branches only the head office's own links are written.
            if (childOrganizationIds.Count() == 0)
            {
                await context.MenuGroupMenus.AddRangeAsync(newRelationGroup);
                return await context.SaveChangesAsync() > 0;
            }
            var childMenuGroupMenu = await context.MenuGroupMenus
                .Where(x => x.MenuId == menuId)
                .Where(x => childOrganizationIds.Contains(x.OrganizationId))
                .AsNoTracking()
                .ToListAsync();
            context.MenuGroupMenus.RemoveRange(childMenuGroupMenu);
            await context.SaveChangesAsync();
            // Each group is paired with each branch, so groups [5, 7] with branches 11 and 12 add
            // four branch rows to the two head-office rows, saving six.
            foreach (var menuGroupId in menuGroupIds)
            {
                foreach (var childOrganizationId in childOrganizationIds)
                {
                    newRelationGroup.Add(new MenuGroupMenu
                    {
                        MenuGroupId = menuGroupId,
                        MenuId = menuId,
                        OrganizationId = childOrganizationId
                    });
                }
            }
        }
        // True when the save writes at least one row.
        await context.MenuGroupMenus.AddRangeAsync(newRelationGroup);
        return await context.SaveChangesAsync() > 0;
    }
    
    /// <summary>
    /// Same flow as MenuUpdateAsync for a single group; because old links are matched by menu, the
    /// menu ends with at most this one group per organization.
    /// </summary>
    public async Task<bool> MenuGroupUpdateAsync(int menuGroupId, int organizationId, int menuId,
       PrisarelContext context)
    {
        var newRelationGroup = new List<MenuGroupMenu>();
        var menuGroupMenu = await context.MenuGroupMenus
            .Where(x => x.MenuId == menuId)
            .Where(x => x.OrganizationId == organizationId)
            .AsNoTracking()
            .ToListAsync();

        context.MenuGroupMenus.RemoveRange(menuGroupMenu);
        await context.SaveChangesAsync();
        // A zero group id only clears the links and reports success.
        if (menuGroupId == 0)
        {
            return true;
        }
        newRelationGroup.Add(new MenuGroupMenu
        {
            MenuId = menuId,
            MenuGroupId = menuGroupId,
            OrganizationId = organizationId
        });
        

        var organization = await context.Organizations.Where(x => x.Id == organizationId)
            .AsNoTracking()
            .FirstOrDefaultAsync();

        if (organization.IsBranch == false)
        {
            var childOrganizationIds = await context.Organizations
                .Where(x => x.Deleted == false
                            && x.IsBranch == true
                            && x.HeadOfficeId == organizationId)
                .Select(x => x.Id)
                .ToListAsync();
            if (childOrganizationIds.Count() == 0)
            {
                await context.MenuGroupMenus.AddRangeAsync(newRelationGroup);
                return await context.SaveChangesAsync() > 0;
            }
            var childMenuGroupMenu = await context.MenuGroupMenus
                .Where(x => x.MenuId == menuId)
                .Where(x => childOrganizationIds.Contains(x.OrganizationId))
                .AsNoTracking()
                .ToListAsync();
            context.MenuGroupMenus.RemoveRange(childMenuGroupMenu);
            await context.SaveChangesAsync();
            // One row per branch, all for the same menu and group.
            foreach (var childOrganizationId in childOrganizationIds)
            {
                newRelationGroup.Add(new MenuGroupMenu
                {
                    MenuGroupId = menuGroupId,
                    MenuId = menuId,
                    OrganizationId = childOrganizationId
                });
            }
        }
        await context.MenuGroupMenus.AddRangeAsync(newRelationGroup);
        return await context.SaveChangesAsync() > 0;
    }

    /// <summary>
    /// Links the menu to the child groups of the given groups, not to the given groups themselves.
    /// </summary>
    public async Task<ProcessResult> MenuAddAsync(int menuId, int organizationId, int[] menuGroupIds,
        PrisarelContext context)
    {
        var result = new ProcessResult();
        //Önce menunun ilişkilendirildiği tüm grup relationsları siliniyor.
        var menuGroupMenu = await context.MenuGroupMenus
            .Where(x => x.MenuId == menuId)
            .Where(x => x.OrganizationId == organizationId)
            .ToListAsync();
        context.MenuGroupMenus.RemoveRange(menuGroupMenu);
        await context.SaveChangesAsync();

            var menuGroupListIds = new List<int>();
            // Runs one query per given id; groups with no children add nothing, so a list of leaf
            // groups leaves the menu with no links in this organization.
            foreach (var id in menuGroupIds)
            {
                var ids = await context.MenuGroups
                    .Where(x => x.ParentGroupId == id)
                    .Select(x => x.Id)
                    .ToListAsync();
                menuGroupListIds.AddRange(ids);
            }

            var newData = new List<MenuGroupMenu>();
            foreach (var id in menuGroupListIds)
            {
                newData.Add(new MenuGroupMenu
                {
                    MenuGroupId = id,
                    OrganizationId = organizationId,
                    MenuId = menuId
                });
            }
        
        
        await context.MenuGroupMenus.AddRangeAsync(newData);
        var queryResult = await context.SaveChangesAsync();
        // Status is false when no child group was found, even though the old links were deleted.
        result.Status = queryResult > 0;
        return result;
    }
    
    /// <summary>
    /// Deletes every menu link of the group in this organization and leaves the group linked to
    /// exactly the given menu.
    /// </summary>
    public async Task<ProcessResult> ParentMenuGroupAddAsync(int menuGroupId, int organizationId, int menuId,
        PrisarelContext context)
    {
        var result = new ProcessResult();
        var menuGroupMenu = await context.MenuGroupMenus
            .Where(x => x.MenuGroupId == menuGroupId)
            .Where(x => x.OrganizationId == organizationId)
            .ToListAsync();
        context.MenuGroupMenus.RemoveRange(menuGroupMenu);
        await context.SaveChangesAsync();

        var entity = new MenuGroupMenu
        {
            MenuGroupId = menuGroupId,
            OrganizationId = organizationId,
            MenuId = menuId
        };
        await context.MenuGroupMenus.AddAsync(entity);
        var queryResult = await context.SaveChangesAsync();
        result.Status = queryResult > 0;
        return result;
    }
    
    /// <summary>
    /// Replaces the group's menu links in this organization with one row per given menu id.
    /// </summary>
    public async Task<ProcessResult> SubMenuGroupAddAsync(int menuGroupId, int organizationId, List<int> menuIds,
        PrisarelContext context)
    {
        var result = new ProcessResult();
        
        var menuGroupMenu = await context.MenuGroupMenus
            .Where(x => x.MenuGroupId == menuGroupId)
            .Where(x => x.OrganizationId == organizationId)
            .ToListAsync();

        context.MenuGroupMenus.RemoveRange(menuGroupMenu);
        await context.SaveChangesAsync();
        
            var newData = new List<MenuGroupMenu>();
            foreach (var menuId in menuIds)
            {
                newData.Add(new MenuGroupMenu
                {
                    MenuGroupId = menuGroupId,
                    OrganizationId = organizationId,
                    MenuId = menuId
                });
            }
            
        await context.MenuGroupMenus.AddRangeAsync(newData);
        var queryResult = await context.SaveChangesAsync();
        // An empty menuIds list clears the group's links and still reports Status false, since the
        // second save writes nothing.
        result.Status = queryResult > 0;
        return result;
    }
}
