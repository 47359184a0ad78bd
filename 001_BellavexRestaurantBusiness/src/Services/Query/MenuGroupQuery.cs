/*
 * Builds composable Entity Framework Core queries over menu groups without running them. Filter
 * narrows an IQueryable<MenuGroup> from request parameters, and each Select method then shapes the
 * same source into a list DTO, detail DTO, key/value pair or slimmed MenuGroup entity. Filter must
 * be applied before the DTO projections because it works only on MenuGroup. The organizationId
 * argument scopes menu links by organization; its default of 0 matches only links stored with
 * OrganizationId 0.
 */
using Microsoft.EntityFrameworkCore;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Query;

public class MenuGroupQuery
{
    /// <summary>
    /// Keeps only menu links whose menu is not deleted and whose link belongs to organizationId.
    /// Deleted children are dropped, and Parent becomes null for a root group. ProductCount counts
    /// product links whose product is not deleted and has Active equal to true.
    /// </summary>
    public IQueryable<MenuGroupDto> SelectSummary(IQueryable<MenuGroup> query, int organizationId = 0)
    {
        return query.Select(x => new MenuGroupDto
        {
            Id = x.Id,
            Name = x.Name,
            DisplayOrder = x.DisplayOrder,
            Active = x.Active,
            Language = new LanguageDto
            {
                Id = x.Language.Id,
                Name = x.Language.Name,
                NativeName = x.Language.NativeName,
                Code = x.Language.Code
            },
            CreateDate = x.CreateDate,
            UpdateDate = x.UpdateDate,
            SubMenuGroup = x.SubMenuGroup,
            Menus = x.Menus
                .Where(m => !m.Menu.Deleted && m.OrganizationId == organizationId)
                .Select(y => new MenuKeyValueDto
                {
                    Id = y.Menu.Id,
                    Name = y.Menu.Name,
                }).ToList(),
            Children = x.Children.Where(y => !y.Deleted).Select(z => new MenuGroupKeyValueDto
            {
                Id = z.Id,
                Name = z.Name,
            }).ToList(),
            Parent = x.Parent != null ? new MenuGroupKeyValueDto
            {
                Id = x.Parent.Id,
                Name = x.Parent.Name
            } : null,
            ProductCount = x.Products.Count(p => !p.Product.Deleted && p.Product.Active == true)
        });
    }

    /// <summary>
    /// Returns MenuGroup instances carrying counts instead of related collections. A root group
    /// whose ParentId is null comes out with ParentId 0, so a tree builder can treat 0 as the root
    /// marker. ChildrenCount skips deleted children, and ProductCount keeps only products that are
    /// not deleted and are active.
    /// </summary>
    public IQueryable<MenuGroup> SelectTree(IQueryable<MenuGroup> query, int organizationId = 0)
    {
        return query.Include(x => x.Language)
             .Include(x => x.Parent)
             .Include(x => x.Children)
             .Include(x => x.Products)
             .ThenInclude(x => x.Product)
             .Select(x => new MenuGroup
             {
                 Id = x.Id,
                 Name = x.Name,
                 DisplayOrder = x.DisplayOrder,
                 Active = x.Active,
                 Language = new Language
                 {
                     Id = x.Language.Id,
                     Name = x.Language.Name,
                     NativeName = x.Language.NativeName,
                     Code = x.Language.Code
                 },
                 CreateDate = x.CreateDate,
                 UpdateDate = x.UpdateDate,
                 SubMenuGroup = x.SubMenuGroup,
                 ParentId = x.ParentId ?? 0,
                 ChildrenCount = x.Children.Where(p => p.Deleted == false).Count(),
                 ProductCount = x.Products.Where(p => p.Product.Deleted == false && p.Product.Active == true).Count(),
             });
    }
    /// <summary>
    /// Carries just the fields needed to link a tree together. Unlike SelectTree, ParentId is
    /// copied as is, so root groups keep null here rather than 0.
    /// </summary>
    public IQueryable<MenuGroup> SelectTreeKeyValue(IQueryable<MenuGroup> query, int organizationId = 0)
    {
        return query.Select(x => new MenuGroup
        {
            Id = x.Id,
            Name = x.Name,
            ParentId = x.ParentId,
            SubMenuGroup = x.SubMenuGroup
        });
    }

    /// <summary>
    /// Matches SelectSummary for Menus, Parent and Children, using the same deleted and
    /// organizationId rules. It adds no ProductCount.
    /// </summary>
    public IQueryable<MenuGroupDetailDto> SelectDetail(IQueryable<MenuGroup> query, int organizationId = 0)
    {
        return query.Include(x => x.Language)
             .Include(x => x.Menus)
             .ThenInclude(x => x.Menu)
             .Include(x => x.Parent)
             .Include(x => x.Children)
             .Select(x => new MenuGroupDetailDto
             {
                 Id = x.Id,
                 Name = x.Name,
                 CreateDate = x.CreateDate,
                 UpdateDate = x.UpdateDate,
                 DisplayOrder = x.DisplayOrder,
                 Active = x.Active,
                 Language = new LanguageDto
                 {
                     Id = x.Language.Id,
                     Name = x.Language.Name,
                     NativeName = x.Language.NativeName,
                     Code = x.Language.Code
                 },
                 SubMenuGroup = x.SubMenuGroup,
                 Menus = x.Menus
                .Where(m => m.Menu.Deleted == false && m.OrganizationId == organizationId)
                .Select(y => new MenuKeyValueDto
                {
                    Id = y.Menu.Id,
                    Name = y.Menu.Name,
                }).ToList(),
                 Parent = x.Parent != null ? new MenuGroupKeyValueDto
                 {
                     Id = x.Parent.Id,
                     Name = x.Parent.Name
                 } : null,
                 Children = x.Children.Where(y => y.Deleted == false)
                 .Select(z => new MenuGroupKeyValueDto
                 {
                     Id = z.Id,
                     Name = z.Name,
                 }).ToList()
             });
    }

    /// <summary>
    /// Projects the minimal Id, Name and DisplayOrder triple for dropdown-style lists.
    /// </summary>
    public IQueryable<MenuGroupKeyValueDto> SelectKeyValue(IQueryable<MenuGroup> query, int organizationId = 0)
    {
        return query.Select(x => new MenuGroupKeyValueDto
        {
            Id = x.Id,
            Name = x.Name,
            DisplayOrder = x.DisplayOrder,
        });
    }

    /// <summary>
    /// Each WhereIf condition tests whether prm carries a value: ids must be positive, Active must
    /// be set and Search must be non-empty. The MenuId test matches a group linked to that menu
    /// through any link, whatever the link's organization. Search is a substring match on Name.
    /// </summary>
    public IQueryable<MenuGroup> Filter(IQueryable<MenuGroup> query, MenuGroupGetAllParams prm)
    {
        return query
            .WhereIf(prm.LanguageId > 0, x => x.LanguageId == prm.LanguageId)
            .WhereIf(prm.RecordScopeId > 0, x => x.RecordScopeId == prm.RecordScopeId)
            .WhereIf(prm.ParentId > 0, x => x.ParentId == prm.ParentId)
            .WhereIf(prm.Active.HasValue, x => x.Active == prm.Active)
            .WhereIf(prm.MenuId > 0, x => x.Menus.Any(y => y.MenuId == prm.MenuId))
            .WhereIf(!string.IsNullOrEmpty(prm.Search), x => x.Name.Contains(prm.Search));
    }
}
