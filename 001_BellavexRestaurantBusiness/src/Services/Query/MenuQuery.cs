/*
 * Builds EF Core query fragments for menus. Filter narrows menus by search text, language, record
 * scope and active flag. The Select methods then project the result to a detail DTO, summary DTO
 * or key/value DTO. SelectDetail nests each menu's groups and each group's products, with both
 * levels scoped to organizationId.
 */
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Data;
using Bellavex.Restaurant.Entity;

namespace Bellavex.Restaurant.Business.Services.Query;

public class MenuQuery
{
    /// <summary>
    /// A null Active becomes false through GetValueOrDefault. A menu group is included only when it
    /// is not deleted, its Active is true and the menu-to-group link's OrganizationId equals
    /// organizationId. Inside each included group, products must be not deleted and active, and
    /// their group link must carry the same organizationId. With the default 0, only links stored
    /// with OrganizationId 0 appear at either level.
    /// </summary>
    public IQueryable<MenuDetailDto> SelectDetail(IQueryable<Menu> query, int organizationId = 0)
    {
        return query.Select(x => new MenuDetailDto
        {
            Id = x.Id,
            Name = x.Name,
            CreateDate = x.CreateDate,
            UpdateDate = x.UpdateDate,
            Active = x.Active.GetValueOrDefault(),
            Default = x.Default,
            Language = new LanguageDto
            {
                Id = x.Language.Id,
                Name = x.Language.Name,
                NativeName = x.Language.NativeName,
                Code = x.Language.Code
            },
            MenuGroups = x.MenuGroups
            .Where(y => y.MenuGroup.Deleted == false && y.MenuGroup.Active == true && y.OrganizationId == organizationId)
            .Select(y => new MenuGroupForMenuDto
            {
                Id = y.MenuGroup.Id,
                Name = y.MenuGroup.Name,
                DisplayOrder = y.MenuGroup.DisplayOrder,
                Active = y.MenuGroup.Active,
                Language = new LanguageDto
                {
                    Id = y.MenuGroup.Language.Id,
                    Name = y.MenuGroup.Language.Name,
                    NativeName = y.MenuGroup.Language.NativeName,
                    Code = y.MenuGroup.Language.Code
                },
                SubMenuGroup = y.MenuGroup.SubMenuGroup,
                Products = y.MenuGroup.Products
                .Where(p => p.Product.Deleted == false)
                .Where(p => p.Product.Active == true)
                .Where(p=>p.OrganizationId == organizationId)
                .Select(z => new ProductKeyValueDto
                {
                    Id = z.Product.Id,
                    Name = z.Product.Name,
                    DisplayOrder = z.Product.DisplayOrder,
                    TrackStock = z.Product.TrackStock
                }).ToList()
            }).ToList()
        });
    }
    /// <summary>
    /// RecordScopeId is tested with != 0, unlike LanguageId's &gt; 0, so a negative scope id still
    /// applies its filter. Search is a substring match on Name.
    /// </summary>
    public IQueryable<Menu> Filter(IQueryable<Menu> query, MenuGetAllParams prm)
    {
        query = query
            .WhereIf(!string.IsNullOrEmpty(prm.Search), x => x.Name.Contains(prm.Search))
            .WhereIf(prm.LanguageId > 0, x => x.LanguageId == prm.LanguageId)
            .WhereIf(prm.RecordScopeId != 0, x => x.RecordScopeId == prm.RecordScopeId)
            .WhereIf(prm.Active.HasValue, x => x.Active == prm.Active);

        return query;
    }

    /// <summary>
    /// Flattens a menu to its own fields and language, with no groups or products loaded.
    /// </summary>
    public IQueryable<MenuDto> SelectSummary(IQueryable<Menu> query, int organizationId = 0)
    {
        return query.Select(x => new MenuDto
        {
            Id = x.Id,
            Name = x.Name,
            CreateDate = x.CreateDate,
            UpdateDate = x.UpdateDate,
            Default = x.Default,
            Active = x.Active.Value,
            Language = new LanguageDto
            {
                Id = x.Language.Id,
                Name = x.Language.Name,
                NativeName = x.Language.NativeName,
                Code = x.Language.Code
            }
        });
    }
    /// <summary>
    /// Reduces each menu to Id and Name.
    /// </summary>
    public IQueryable<MenuKeyValueDto> SelectKeyValue(IQueryable<Menu> query, int organizationId = 0)
    {
        return query.Select(x => new MenuKeyValueDto
        {
            Id = x.Id,
            Name = x.Name
        });
    }
}
