using Microsoft.AspNetCore.Mvc;
using Bellavex.Restaurant.API.Core;
using Bellavex.Restaurant.API.Helpers.Attributes;
using Bellavex.Restaurant.API.Helpers.Authorization;
using Bellavex.Restaurant.Business.Services;
using Bellavex.Restaurant.Business.Services.Dto;
using Bellavex.Restaurant.Business.Services.Params;
using Bellavex.Restaurant.Entity.Enums;

namespace Bellavex.Restaurant.API.Controllers;

/// <summary>
/// Reads need AllOrganization policy, while every write needs OrganizationAdmin plus a specific
/// menu claim.
/// </summary>
[ApiController]
[Route("api/v1/[controller]")]
public class MenuController : ControllerBase
{
    private readonly MenuService _menuService;
    private readonly ResponseBuilder _res;

    public MenuController(MenuService menuService, ResponseBuilder res) {
        _menuService = menuService;
        _res = res;
    }

    /// <summary>
    /// Get all menus as a specific organization
    /// </summary>
    /// <param name="prm">Parameters for advanced filtering and GetAll</param>
    /// <param name="organizationId">Organization ID</param>
    [HttpGet]
    [PolicyAuthorize(PolicyEnum.AllOrganization, AuthorityClaimEnum.CanViewMenus)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> GetAll([FromQuery] MenuGetAllParams prm, [FromHeader] int organizationId) {        
        // Detail is checked before KeyValue, so a request setting both gets the detailed list;
        // keep this order if clients depend on it.
        if(prm.Detail) {
            var menusDetail = await _menuService.GetAllDetailAsync(prm, organizationId);
            // Results are wrapped through the Success extension on the returned object rather than
            // through the injected ResponseBuilder, which this controller keeps but does not use.
            return menusDetail.Success();
        }

        // KeyValue only applies when Detail is false; with neither flag set the summary projection
        // is the default.
        if(prm.KeyValue) {
            var keyValueMenus = await _menuService.GetAllKeyValueAsync(prm, organizationId);
            return keyValueMenus.Success();            
        }           

        var menus = await _menuService.GetAllSummaryAsync(prm, organizationId);
        return menus.Success();
    }

    /// <summary>
    /// Get a specific menu as a specific organization
    /// </summary>
    /// <param name="id">Menu ID</param>
    /// <param name="prm">Parameters for advanced filtering and GetAll</param>
    /// <param name="organizationId">Organization ID</param>
    [HttpGet("{id}")]
    [PolicyAuthorize(PolicyEnum.AllOrganization, AuthorityClaimEnum.CanViewMenus)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Get(int id, [FromQuery] MenuGetParams prm, [FromHeader] int organizationId) {
        
        var menu = await _menuService.GetAsync(id, organizationId, prm);
        return menu.Success();
    }
    
    /// <summary>
    /// Add new menu as a specific organization
    /// </summary>
    /// <param name="menu">Menu information</param>
    /// <param name="organizationId">Organization ID</param>
    [HttpPost]
    [PolicyAuthorize(PolicyEnum.OrganizationAdmin, AuthorityClaimEnum.CanAddMenu)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Add([FromBody] MenuCreateDto menu, [FromHeader] int organizationId) {
        var addedMenu = await _menuService.AddAsync(menu, organizationId);
        // Passing Created makes this the only action here that answers with 201 instead of the
        // default status.
        return addedMenu.Success(System.Net.HttpStatusCode.Created);
    }

    /// <summary>
    /// Update specific columns of a menu as a specific organization
    /// </summary>
    /// <param name="id">Menu ID</param>
    /// <param name="prm">The menu information to be edited after the change</param>
    /// <param name="organizationId">Organization ID</param>
    [HttpPatch("{id}")]
    [PolicyAuthorize(PolicyEnum.OrganizationAdmin, AuthorityClaimEnum.CanEditMenus)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Patch(int id, [FromBody] MenuPatchParams prm, [FromHeader] int organizationId) {
        var patchedMenu = await _menuService.PatchAsync(id, prm, organizationId);
        return patchedMenu.Success();
    }

    /// <summary>
    /// Update an existing menu as a specific organization
    /// </summary>
    /// <param name="id">Menu ID</param>
    /// <param name="menu">The menu information to be updated after the update</param>
    /// <param name="organizationId">Organization ID</param>
    [HttpPut("{id}")]
    [PolicyAuthorize(PolicyEnum.OrganizationAdmin, AuthorityClaimEnum.CanEditMenus)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Update(int id, [FromBody] MenuUpdateDto menu, [FromHeader] int organizationId) {
        var updatedMenu = await _menuService.UpdateAsync(id, menu, organizationId);
        return updatedMenu.Success();
    }

    /// <summary>
    /// Delete a specific menu as a specific organization
    /// </summary>
    /// <param name="id">Menu ID</param>
    [HttpDelete("{id}")]
    [PolicyAuthorize(PolicyEnum.OrganizationAdmin, AuthorityClaimEnum.CanDeleteMenu)]
    [ManageOrganizationFilter]
    public async Task<IActionResult> Delete(int id) {
        // The delete call receives only the id; any organization check on the target menu relies
        // on ManageOrganizationFilter and the service.
        var menu = await _menuService.DeleteAsync(id);
        return menu.Success();
    }

}
